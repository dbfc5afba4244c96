/*
 * Bit flags, so Top, Center and Bottom can combine; None is zero.
 */
using System;

namespace Invector
{
    [Flags]
    public enum HitBarPoints
    {
        None = 0,
        Top = 1,
        Center = 2,
        Bottom = 4,
    }
}
