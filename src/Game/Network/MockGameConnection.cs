/*
 * Frames packets for a NetConnection: over TCP no header is written and the whole read buffer is
 * the packet; otherwise the header's layout and byte order depend on whether packetId is zero.
 */
using System.Net.Sockets;
using Garmerel.Network;

namespace Game.Network 
{
  public class MockGameConnection : NetConnection
  {
    public MockGameConnection(ProtocolType type) : base(type, 65536) {}

    protected override int ReadHeader()
    {
      if (protocol == ProtocolType.Tcp)
        return readBuffer.Length;

      if (packetId == 0)
      {
        LittleEndian = false;
        // Skips the 16-bit field that WriteHeader fills with a fixed value; the big-endian 32-bit
        // length follows it.
        readBuffer.ReadInt16();
        return readBuffer.ReadInt32();
      }
      else
      {
        LittleEndian = true;
        ushort length = readBuffer.ReadUInt16();
        return length;
      }
    }

    protected override void WriteHeader(NetPacket packet)
    {
      if (protocol == ProtocolType.Tcp)
        return;

      if (packetId == 0)
      {
        LittleEndian = false;
        sendBuffer.WriteInt16(0x021D);
        sendBuffer.WriteInt32(packet.Length);
      }
      else
      {
        LittleEndian = true;
        sendBuffer.WriteInt16((short)packet.Length);
      }
    }

  }

}
