using System;
using System.Net.Sockets;
using Garmerel.Network;
using Garmerel.Utils.Delegates.Shared;
using UnityEngine;

namespace Game.Network 
{
  public class MockTcpConnection
  {
    public delegate void TcpReceivePacket(NetPacket netpacket);
    public event TcpReceivePacket OnTcpReceivePacket;

    private readonly MockGameConnection _tcpConnection;
    private string _host;
    public event VoidDelegate OnTcpConnected;

    /// <summary>
    /// Создание объекта соединения с сервером.
    /// </summary>
    public MockTcpConnection()
    {
      // The connection starts big-endian, but packets from CreatePacket are little-endian, so the
      // two orders differ.
      _tcpConnection = new MockGameConnection(ProtocolType.Tcp) {LittleEndian = false};
      _tcpConnection.OnConnect += MockOnTcpConnected;
      _tcpConnection.OnDisсonnect += OnTcpDisconnected;
      _tcpConnection.OnError += OnTcpError;
      _tcpConnection.OnPacket += OnTcpPacket;
    }

    /// <summary>
    /// Вызывать каждый кадр для работы обработчиков пакетов.
    /// </summary>
    public void Update()
    {
      // Handlers for connect, disconnect, error and packet events run only when this is called, so
      // skipping it holds every event back.
      _tcpConnection.InvokeEvents();
    }

    private void MockOnTcpConnected()
    {
      Debug.Log("Game. Tcp connected.");
      // Checking for null skips the call when nobody has subscribed.
      if (OnTcpConnected != null)
        OnTcpConnected();
    }

    private void OnTcpDisconnected()
    {
      Debug.Log("Game. Tcp disconnected.");
    }

    private void OnTcpError(Exception exception)
    {
      Debug.LogError("Exception : " + exception);
    }

    private void OnTcpPacket(NetPacket packet)
    {
      if (OnTcpReceivePacket != null)
        OnTcpReceivePacket(packet);
    }

    /// <summary>
    /// Подключение к серверу.
    /// </summary>
    /// <param name="host">Хост, к которому подключится клиент.</param>
    /// <param name="port">IP-порт, на который клиент будет отсылать свои запросы.</param>
    public void Connect(string host, int port)
    {
      Debug.Log("Game. Connect.");
      _host = host;
      // The third argument is passed as false, and what it selects is not shown here.
      _tcpConnection.Connect(_host, port, false);
    }

    /// <summary>
    /// Отправка пакета на сервер.
    /// </summary>
    /// <param name="packet">Пакет данных, готовый к отправке.</param>
    public void Send(NetPacket packet)
    {
      _tcpConnection.Send(packet);
    }

    /// <summary>
    /// Отключение от сервера.
    /// </summary>
    public void Disconnect()
    {
      _tcpConnection.Disconnect();
    }

    /// <summary>
    /// Создание пакета данных.
    /// </summary>
    public static NetPacket CreatePacket()
    {
      var packet = NetPool.Instance.CreatePacket();
      // Every packet made here is set to little-endian before it is returned.
      packet.LittleEndian = true;
      return packet;
    }
  }

}
