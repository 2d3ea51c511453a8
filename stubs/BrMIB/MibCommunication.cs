// Stand-in for the device maker's MIB library: queries devices by SNMP v1 GetRequest over UDP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BrMIB.SNMP
{
    public class MIbCommunicationResult
    {
        public MIbCommunicationResult(IPAddress ipAddress, IReadOnlyDictionary<string, object> mibResults)
        {
            IpAddress = ipAddress;
            MibResults = mibResults;
        }

        public IPAddress IpAddress { get; }

        public IReadOnlyDictionary<string, object> MibResults { get; }
    }

    public class MibCommunication
    {
        public const int SnmpPort = 161;

        /// <summary>
        /// Comma-separated addresses that a query to IPAddress.Broadcast goes to, 127.0.0.1 when unset,
        /// so that no broadcast leaves this machine.
        /// </summary>
        public const string BroadcastAddressesVariable = "FAXJOURNAL_SNMP_BROADCAST";

        private static readonly TimeSpan AnswerTimeout = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Gives one result for each device that answers within the timeout, then completes; a null
        /// address ends in an error.
        /// </summary>
        public IObservable<MIbCommunicationResult> QueryAsObservable(IPAddress ipAddress, List<MIB> mibs, CancellationToken token)
        {
            return Observable.Create<MIbCommunicationResult>(observer => Task.Run(() =>
            {
                if (ipAddress == null)
                {
                    throw new ArgumentNullException(nameof(ipAddress));
                }
                var targets = ipAddress.Equals(IPAddress.Broadcast) ? BroadcastTargets() : new[] { ipAddress };
                var request = new SnmpMessage
                {
                    PduType = SnmpMessage.GetRequest,
                    RequestId = new Random().Next(1, int.MaxValue),
                    Bindings = mibs.Select(m => new KeyValuePair<string, object>(m.Oid, null)).ToList(),
                };
                var requestData = SnmpCodec.Encode(request);

                using (var udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
                {
                    foreach (var target in targets)
                    {
                        udp.Send(requestData, requestData.Length, new IPEndPoint(target, SnmpPort));
                    }

                    var answered = new HashSet<IPAddress>();
                    var deadline = DateTime.UtcNow + AnswerTimeout;
                    while (answered.Count < targets.Length && !token.IsCancellationRequested)
                    {
                        var remaining = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                        if (remaining <= 0)
                        {
                            break;
                        }
                        udp.Client.ReceiveTimeout = remaining;
                        var remote = new IPEndPoint(IPAddress.Any, 0);
                        SnmpMessage response;
                        try
                        {
                            response = SnmpCodec.Decode(udp.Receive(ref remote));
                        }
                        catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut || e.SocketErrorCode == SocketError.WouldBlock)
                        {
                            break;
                        }
                        catch (InvalidDataException)
                        {
                            continue;
                        }
                        catch (SocketException)
                        {
                            // An unreachable port reported for one target leaves that target out.
                            continue;
                        }
                        if (response.PduType != SnmpMessage.GetResponse || response.RequestId != request.RequestId
                            || response.ErrorStatus != 0 || !answered.Add(remote.Address))
                        {
                            continue;
                        }
                        observer.OnNext(new MIbCommunicationResult(remote.Address,
                            response.Bindings.ToDictionary(b => b.Key, b => b.Value)));
                    }
                }
            }, token));
        }

        private static IPAddress[] BroadcastTargets()
        {
            var setting = Environment.GetEnvironmentVariable(BroadcastAddressesVariable);
            return (string.IsNullOrWhiteSpace(setting) ? "127.0.0.1" : setting)
                .Split(',')
                .Select(a => IPAddress.Parse(a.Trim()))
                .ToArray();
        }
    }
}
