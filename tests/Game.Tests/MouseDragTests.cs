/*
 * Checks MouseDrag in the World scene. A piece dragged away from every socket follows the pointer
 * at its own height and stays controlled. A piece brought over a BuildingSocket shows a GhostMesh
 * copy just above the socket, snaps onto it and is no longer controlled. The second test lowers
 * the socket to ground height and drives Input directly, checking that passing over the socket
 * mid-drag does not connect the piece, while releasing over it does.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // A building piece dragged with the mouse onto a socket.
    public class MouseDragTests
    {
        [Fact]
        public void DraggingAPieceShowsTheGhostOverTheSocketAndConnectsItOnRelease()
        {
            World();
            var piece = GameObject.Find("BuildingPiece");
            var socket = GameObject.Find("BuildingSocket").transform;
            // Off every socket: the piece moves, level, and stays free.
            Play.Run("wait 2", "drag World/BuildingPiece Tree");
            // The piece must leave (5, 2.25, 3) but keep its height of 2.25.
            Assert.NotEqual(new Vector3(5f, 2.25f, 3f), piece.transform.position);
            Assert.Equal(2.25f, piece.transform.position.y);
            Assert.Null(GameObject.Find("GhostMesh"));
            Assert.True(piece.GetComponent<MouseDrag>().isControlled);

            Play.Run("drag World/BuildingPiece World/BuildingSocket");
            var ghost = GameObject.Find("GhostMesh");
            // The ghost sits 0.1 above the socket and shows the piece's own mesh.
            Assert.Equal(socket.position + new Vector3(0f, 0.1f, 0f), ghost.transform.position);
            Assert.Same(piece.GetComponent<MeshFilter>().mesh, ghost.GetComponent<MeshFilter>().sharedMesh);
            Assert.Equal(socket.position, piece.transform.position);
            Assert.False(piece.GetComponent<MouseDrag>().isControlled);

            // A connected piece no longer follows the mouse.
            Play.Run("drag World/BuildingPiece Tree");
            // Once connected, a drag toward the tree leaves the piece on the socket.
            Assert.Equal(socket.position, piece.transform.position);
        }

        [Fact]
        public void APieceReleasedOffAGroundSocketStaysFreeAndConnectsOverIt()
        {
            World();
            var piece = GameObject.Find("BuildingPiece");
            var socket = GameObject.Find("BuildingSocket").transform;
            var over = socket.position;
            // The socket drops to y = 0 under its old spot. The point stored in over keeps the old
            // height, and both drags below pass through it.
            socket.position = new Vector3(over.x, 0f, over.z);
            // Pressed on the piece, moved along the points and released there.
            void Drag(params Vector3[] points)
            {
                // Each drag presses on the piece's current screen position, so a second Drag call
                // starts wherever the first one left the piece.
                Input.mousePosition = Camera.main.WorldToScreenPoint(piece.transform.position);
                Input.SetKey(KeyCode.Mouse0, true);
                Play.Run("frames 1");
                foreach (var point in points)
                {
                    Input.mousePosition = Camera.main.WorldToScreenPoint(point);
                    // Two frames run at each point before the pointer moves on.
                    Play.Run("frames 2");
                }
                Input.SetKey(KeyCode.Mouse0, false);
                Play.Run("frames 1");
            }

            Play.Run("wait 2");
            // The drag passes over the socket and ends at the tree, so the piece is left free and
            // off the socket.
            Drag(over, GameObject.Find("Tree").transform.position);
            Assert.True(piece.GetComponent<MouseDrag>().isControlled);
            Assert.NotEqual(socket.position, piece.transform.position);

            // Releasing at the old point over the lowered socket connects the piece to it.
            Drag(over);
            Assert.Equal(socket.position, piece.transform.position);
            Assert.False(piece.GetComponent<MouseDrag>().isControlled);
        }
    }
}
