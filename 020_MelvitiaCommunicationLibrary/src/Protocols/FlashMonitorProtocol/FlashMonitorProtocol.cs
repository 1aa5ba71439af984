/*
 * Talks to a FlashMonitor with raw byte sequences. InternalSend builds the packet (RawPacket is
 * SendData), logs it and writes it to the channel. InternalReceive either just waits, or reads a
 * reply of known length and checks its leading bytes against an expected prefix. It stops with
 * InvalidData at the first mismatch. Prefix and length come from AfterSendHandler, but the wait
 * mode comes only from FlashMonitorProtocolResponse.SetFromRequest. Configuration must be a
 * FlashMonitorProtocolConfiguration, because both read timeouts are taken by casting to it.
 */
using System;
using System.IO;
using System.Threading;
using Melvitia.CommunicationLibrary.Configurations;
using System.Diagnostics;
using Melvitia.Exceptions;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.StringUtils;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.FlashMonitorProtocol
{
	/// <summary>
	///  Protokol FlashMonitor
	/// </summary>
	public class FlashMonitorProtocol : Protocol
	{
		#region constructors
		public FlashMonitorProtocol(Communication communication, ProtocolConfigration configuration) : base(communication, configuration)
		{
			packetBuilder = new FlashMonitorPacketBuilder();
		}
		#endregion

		protected override Type GetProtocolConfigurationType()
		{
			// InternalReceive casts Configuration to this type to get its timeouts.
			return typeof(FlashMonitorProtocolConfiguration);
		}

		protected override void InternalSend(Request request)
		{
			if (!(request is FlashMonitorProtocolRequest))
			{
				throw new ArgumentException("request must be of FlashMonitorProtocolRequest type");
			}
			FlashMonitorRequestPacket sendPacket = ((FlashMonitorProtocolRequest)request).Packet;
			try
			{
				packetBuilder.BuildPacket(sendPacket);
				CommunicationLog.Append(ServiceUtils.LogTypeEnum.DevicDebugInfoTx, new StringBuilder().AppendLine("FlashMonitorProtocol.InternalSend, After packet build").AppendLine("Packet").AppendTextWithIndent(sendPacket.ToDebugString()).ToString());
			}
			catch (DevCommException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw DevCommException.Create(ex, DevCommErrorEnum.SendRequestFailedBuildPacketErrorNotSpecified);
			}
			// Reached only after a successful build; the whole RawPacket goes out in one write.
			comm.Write(sendPacket.RawPacket, 0, sendPacket.RawPacket.Length);
		}

		protected override void InternalReceive(Response response)
		{
			if (!(response is FlashMonitorProtocolResponse))
			{
				throw new ArgumentException("response must be of FlashMonitorProtocolResponse type");
			}

			FlashMonitorProtocolResponse flashMonitorPacket = response as FlashMonitorProtocolResponse;
			// In wait mode no reply is read and RawPacket stays unset.
			if (flashMonitorPacket.SpinwaitInsteadOfCheckingResponse)
			{
				// Busy-waits on a Stopwatch for SpinwaitMiliseconds, then sleeps the same time
				// again. A value of 100 therefore takes about 200 ms, and the byte range caps the
				// total at about 510 ms.
				Stopwatch sw = new Stopwatch();
				sw.Start();
				while (sw.ElapsedMilliseconds < flashMonitorPacket.SpinwaitMiliseconds);
				sw.Stop();
				System.Threading.Thread.Sleep(flashMonitorPacket.SpinwaitMiliseconds);

				return;
			}

			// With no reply expected the method returns without reading.
			if (flashMonitorPacket.ExpectedReceiveDataLength == 0)
			{
				return;
			}

			// Sized to the expected length; each byte read goes straight to its index.
			flashMonitorPacket.Packet.RawPacket = new byte[flashMonitorPacket.ExpectedReceiveDataLength];

			using (MemoryStream bufferStream = new MemoryStream())
			{
				byte readByte;
				// Prefix part: the prefix length capped by the expected length, or the whole reply
				// when the prefix is null. Example: prefix {0x06} with length 3 reads byte 0 here
				// and bytes 1 and 2 below. A null prefix with length 3 reads all three here,
				// unchecked.
				for (int i = 0; (flashMonitorPacket.ExpectedReceiveDataPrefix == null || i < flashMonitorPacket.ExpectedReceiveDataPrefix.Length) && i < flashMonitorPacket.ExpectedReceiveDataLength; i++)
				{
					// Kontroluje se zda se obdrzeny bajt nezmenil se zadanych hodnot
					if (i == 0)
					{
						// Only index 0 uses FirstCharToCharTimeout; all other bytes use
						// ChartToCharTimeout.
						readByte = ReadByte(bufferStream, ((FlashMonitorProtocolConfiguration)Configuration).FirstCharToCharTimeout);
					}
					else
					{
						readByte = ReadByte(bufferStream, ((FlashMonitorProtocolConfiguration)Configuration).ChartToCharTimeout);
					}
					flashMonitorPacket.Packet.RawPacket[i] = readByte;
					// The first differing byte ends the read; earlier bytes stay stored and the
					// rest of the reply is left unread.
					if (flashMonitorPacket.ExpectedReceiveDataPrefix != null && flashMonitorPacket.ExpectedReceiveDataPrefix[i] != readByte)
					{
						throw DevCommException.Create(DevCommErrorEnum.UnexpectedResponse);
					}
				}

				// Continues after the prefix. A null prefix starts it at the full length, so it is
				// skipped. An empty prefix array leaves every byte to this loop, byte 0 included,
				// under ChartToCharTimeout.
				for (int i = flashMonitorPacket.ExpectedReceiveDataPrefix == null ? flashMonitorPacket.ExpectedReceiveDataLength : flashMonitorPacket.ExpectedReceiveDataPrefix.Length; i < flashMonitorPacket.ExpectedReceiveDataLength; i++)
				{
					flashMonitorPacket.Packet.RawPacket[i] = ReadByte(bufferStream, ((FlashMonitorProtocolConfiguration)Configuration).ChartToCharTimeout);
				}
			}
		}

		public override void AfterSendHandler(Request request, Response response)
		{
			if (!(request is FlashMonitorProtocolRequest))
			{
				throw new ArgumentException("Request must be of FlashMonitorProtocolRequest type.");
			}
			if (!(response is FlashMonitorProtocolResponse))
			{
				throw new ArgumentException("Request must be of FlashMonitorProtocolResponse type.");
			}

			// Copies only prefix and length; the wait settings reach the response through
			// SetFromRequest.
			FlashMonitorProtocolRequest flashMonitorProtocolRequest = request as FlashMonitorProtocolRequest;
			(response as FlashMonitorProtocolResponse).ExpectedReceiveDataPrefix = flashMonitorProtocolRequest.ExpectedReceiveDataPrefix;
			(response as FlashMonitorProtocolResponse).ExpectedReceiveDataLength = flashMonitorProtocolRequest.ExpectedReceiveDataLength;
		}
	}
}
