/*
 * Runs the handshake with a gameplay server before it reports a connection. After the transport
 * connects, it repeats a meta request carrying the account id. It then collects the server's meta
 * flag, a string-to-number map and a compressed rule table, hands the rules to the rule book
 * service, and switches to repeating a rules acknowledgement. The first gameplay packet after meta
 * and rules ends the handshake: handlers are dropped, IsConnected becomes true and OnConnect
 * fires. Running out of the connecting timeout, or a transport disconnect, tears everything down
 * through Disconnect.
 */
using System;
using System.Collections;
using System.IO.Compression;
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common.Net;
using Aftermath.Common.Packer;
using Aftermath.Common.RuleBook;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Services
{
  public sealed class GameplayConnectService : IGameplayConnectService, IDisposable
  {
    private readonly IGameplayConnection _gameplayConnection;
    private readonly BitPacker _packer;
    private readonly BitUnpacker _unpacker;
    private readonly IAsyncProcessor _asyncProcessor;
    private readonly IAccountIdService _accountIdService;
    private readonly IRuleBookService _ruleBookService;
    private readonly IDeflateStreamProvider _deflateStreamProvider;
    private readonly float _connectingTimeout;
    private readonly IMatchMakerFunnelCollector _makerFunnelCollector;

    /// <summary>
    /// Outgoing headers are packed here, so each one must fit in 256 bytes.
    /// </summary>
    private readonly byte[] _codeBuffer = new byte[256];
    /// <summary>
    /// Shared by every rule table built across connections, while the table itself is new on each
    /// Connect.
    /// </summary>
    private readonly TableSet.Pools _rulesPools = new TableSet.Pools();

    private IEnumerator _connecting;
    private IEnumerator _ticking;

    private bool _isMetaRecived;
    private bool _isRulesRecived;
    private bool _isBookOnNumbersRecived;
    private bool _isRecivedGameplay;

    private TableSet _rules;
    private StringIntMap _stringIntMap;
    private float _currentConnectingTime;
    /// <summary>
    /// 128 * 256 = 32768 bytes, the limit for both the compressed block and its decompressed
    /// content.
    /// </summary>
    private const int UnpackerByteMaxSize = 128 * 256;

    public bool IsConnected { get; private set; }

    public StringIntMap StringIntMap => _stringIntMap;

    public GameplayConnectService(IGameplayConnection gameplayConnection,
      IAsyncProcessor asyncProcessor,
      IAccountIdService accountIdService,
      IRuleBookService ruleBookService,
      IDeflateStreamProvider deflateStreamProvider,
      float connectingTimeout,
      IMatchMakerFunnelCollector makerFunnelCollector)
    {
      _gameplayConnection = gameplayConnection;
      _packer = new BitPacker();
      _unpacker = new BitUnpacker();
      _asyncProcessor = asyncProcessor;
      _accountIdService = accountIdService;
      _ruleBookService = ruleBookService;
      _deflateStreamProvider = deflateStreamProvider;
      _connectingTimeout = connectingTimeout;
      _makerFunnelCollector = makerFunnelCollector;
    }

    public event Action OnConnect;

    public event Action OnDisconnect;

    public void Connect(string serverAddress, string applicationName)
    {
      // Clearing first drops the handlers and any running sender from an earlier attempt, so
      // handlers are not added twice.
      ClearConnectState();

      _rules = new TableSet(_rulesPools);
      _stringIntMap = new StringIntMap();
      _gameplayConnection.OnConnect += OnConnected;
      _gameplayConnection.OnDisconnect += OnDisconnected;
      _gameplayConnection.OnEvent += OnEvent;
      _gameplayConnection.Connect(serverAddress, applicationName);
    }

    public void Disconnect()
    {
      ClearConnectState();
      _gameplayConnection.Disconnect();
      OnDisconnect.SafeInvoke();
    }

    private void OnConnected()
    {
      _makerFunnelCollector.ConnectedToGameServer();
      StartConnecting((packer) =>
      {
        // Eight bits of content flags come first, the same layout OnEvent reads back.
        packer.PackByte((byte) ServerPacketContent.Meta, 8);
        packer.PackString(_accountIdService.Get());
      });
    }

    private void OnDisconnected()
    {
      // Losing the transport during the handshake goes through the same teardown and OnDisconnect
      // as a manual call.
      Disconnect();
    }

    private void ClearConnectState()
    {
      _gameplayConnection.OnConnect -= OnConnected;
      _gameplayConnection.OnDisconnect -= OnDisconnected;
      _gameplayConnection.OnEvent -= OnEvent;
      StopConnecting();
      IsConnected = false;

      _isMetaRecived = false;
      _isRulesRecived = false;
      _isRecivedGameplay = false;
      _isBookOnNumbersRecived = false;
      _rules = null;
      _stringIntMap = null;
      // Only this reset zeroes the elapsed time, so restarting the sender keeps counting against
      // one timeout.
      _currentConnectingTime = 0f;
    }

    private void OnEvent(byte[] data)
    {
      _unpacker.Reset(data, 0, data.Length);
      // Flags can combine, so one packet may carry several parts. They are read in the order
      // below, with the book before the rules.
      var packetContent = (ServerPacketContent)_unpacker.UnpackByte(8);
      if ((packetContent & ServerPacketContent.Meta) != 0 && _isMetaRecived == false)
      {
        _makerFunnelCollector.ReceivedMeta();
        _isMetaRecived = true;
      }

      if ((packetContent & ServerPacketContent.BookOnNumbers) != 0 && _isBookOnNumbersRecived == false)
      {
        _makerFunnelCollector.ReceivedBook();
        _stringIntMap.Unpack(DecompressUnpacker(_unpacker));
        _isBookOnNumbersRecived = true;
      }

      // Rules are only read once the map has arrived, because the table unpacker takes the map.
      if ((packetContent & ServerPacketContent.Rules) != 0 && _isBookOnNumbersRecived && _isRulesRecived == false)
      {
        _makerFunnelCollector.ReceivedRules();
        _isRulesRecived = true;
        var tableSetPacker = new TableSet.Packer();
        tableSetPacker.Unpack(_rules, DecompressUnpacker(_unpacker), _stringIntMap);
        _ruleBookService.Set(_rules);
      }

      // Runs on each event between the rules and gameplay, and restarts the sender with the rules
      // acknowledgement each time.
      if (_isMetaRecived && _isRulesRecived && _isRecivedGameplay == false)
      {
        StopConnecting();
        StartConnecting((packer) => { packer.PackByte((byte) ClientPacketContent.Rules, 8); });
      }

      // Handlers come off before OnConnect, so later gameplay packets no longer reach this method.
      if ((packetContent & ServerPacketContent.Gameplay) != 0 && _isMetaRecived && _isRulesRecived)
      {
        _makerFunnelCollector.ReceivedFirstState();
        _isRecivedGameplay = true;
        _gameplayConnection.OnConnect -= OnConnected;
        _gameplayConnection.OnDisconnect -= OnDisconnected;
        _gameplayConnection.OnEvent -= OnEvent;
        StopConnecting();
        IsConnected = true;
        OnConnect.SafeInvoke();
      }
    }

    private BitUnpacker DecompressUnpacker(BitUnpacker compressedUnpacker)
    {
      var buffer = new byte[UnpackerByteMaxSize];
      var bufferSize = compressedUnpacker.UnpackBlock(buffer, 0, buffer.Length);

      var output = new byte[buffer.Length];
      var outputSize = 0;
      using (var ms = new System.IO.MemoryStream(buffer, 0, bufferSize))
      using (var zipStream = _deflateStreamProvider.Get(ms, CompressionMode.Decompress, false))
      {
        // Reads until the stream reports 0. Once the output is full, a zero-length read also
        // returns 0, which caps the result at 32768 bytes.
        while (true)
        {
          int result = zipStream.Read(output, outputSize, output.Length - outputSize);
          if (result == 0) break;
          outputSize += result;
        }
      }

      var unpacker = new BitUnpacker();
      unpacker.Reset(output, 0, outputSize);

      return unpacker;
    }

    private void StartConnecting(Action<BitPacker> packHeader)
    {
      _asyncProcessor.StartCoroutine(_connecting = SenderCoroutine(packHeader));
    }

    private IEnumerator SenderCoroutine(Action<BitPacker> packHeader)
    {
      WaitForSeconds waiting = new WaitForSeconds(0.2f);

      _packer.Reset(_codeBuffer, 0, _codeBuffer.Length);
      // The header is packed once and copied to an array of its exact byte count, which is resent
      // unchanged.
      packHeader.Invoke(_packer);

      var byteData = new byte[_packer.ByteCount];
      Buffer.BlockCopy(_codeBuffer, 0, byteData, 0, _packer.ByteCount);

      // Sends every 0.2 seconds, so a 5-second timeout gives about 25 sends before giving up.
      while (_connecting != null && _currentConnectingTime < _connectingTimeout)
      {
        _gameplayConnection.Send(byteData);
        yield return waiting;

        _currentConnectingTime += 0.2f;
      }

      // A timeout ends the handshake through Disconnect, which also raises OnDisconnect.
      if (_currentConnectingTime >= _connectingTimeout)
      {
        Disconnect();
      }
    }

    private void StopConnecting()
    {
      if (_connecting == null)
        return;

      _asyncProcessor.StopCoroutine(_connecting);
      _connecting = null;
    }

    void IDisposable.Dispose()
    {
      StopConnecting();
      // Dropping the public handlers means no subscriber is kept alive through this service.
      OnConnect = null;
      OnDisconnect = null;
    }
  }
}
