/*
 * An exception that carries only a message, handed on to Exception.
 */
using BrightIdeasSoftware;
using OpenTK.Graphics.OpenGL;
using System;
using System.Windows.Forms;

internal sealed class ScanException : Exception
{
    public ScanException(string message)
        : base(message)
    {
    }
}
