/*
 * Record key; Tags compares by list reference, not by contents.
 */
using PairKey = EntryKey.PairKey;

using System.Collections.Generic;

internal sealed record LookupKey(PairKey Pair, double Weight, int Count, List<string> Tags);
