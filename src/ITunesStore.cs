/*
 * Store with no overrides, so it keeps every base behaviour unchanged.
 */
using System;

[Serializable]
public class ITunesStore : Store
{
}
