/// <summary>
/// A 3×3 matrix of doubles, created as all zeros by its private constructor, with a matrix product
/// and a transform of a ColumnCell point. values[row, column] holds the entries, and points act as
/// column vectors.
/// </summary>
internal sealed class Matrix3x3
{
    private Matrix3x3()
    {
        this.values = new double[3, 3];
    }

    private readonly double[,] values;

    public static Matrix3x3 operator *(Matrix3x3 left, Matrix3x3 right)
    {
        Matrix3x3 result = new Matrix3x3();
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                double sum = 0;
                for (int k = 0; k < 3; k++)
                {
                    // The sum is entry (i, j) of right·left, so transforming a point by left *
                    // right applies left first, then right.
                    sum += left.values[k, j] * right.values[i, k];
                }
                result.values[i, j] = sum;
            }
        }
        return result;
    }

    public static ColumnCell operator *(ColumnCell left, Matrix3x3 right)
    {
        return new global::ColumnCell
        {
            // Treats the point as (X, Y, 1), and row 2 is not used. Example: identity with
            // values[0,2] = 5 moves X by 5.
            X = left.X * right.values[0, 0] + left.Y * right.values[0, 1] + right.values[0, 2],
            Y = left.X * right.values[1, 0] + left.Y * right.values[1, 1] + right.values[1, 2]
        };
    }
}
