// Plain stand-in for Easy Build System's events: raised by BaseBuilder when a part is placed on a socket.
using System;
using EasyBuildSystem.Scripts.Buildings.Internal.Part;
using EasyBuildSystem.Scripts.Buildings.Internal.Socket;

namespace EasyBuildSystem.Scripts.Buildings.Events
{
    public static class Events
    {
        public static Action<BasePart, BaseSocket> OnPlacedPart;
    }
}

