/*
 * Groups three Vector3 positions, top, center and bottom, in one value.
 */
using UnityEngine;

namespace Invector
{
    public struct BoxPoint
    {
        public Vector3 top;
        public Vector3 center;
        public Vector3 bottom;
    }
}
