/*
 * Sends raw byte sequences to an MSP bootloader and reads fixed-length replies. InternalSend
 * builds the packet, logs it and writes RawPacket to the channel. InternalReceive relies on
 * AfterSendHandler having copied the expected reply prefix and length from the request to the
 * response. It reads exactly that many bytes, the first under FirstCharToCharTimeout and the rest
 * under ChartToCharTimeout. It stops with InvalidData at the first byte that differs from the
 * prefix. Configuration must be an MspBootloaderProtocolConfiguration, since both timeouts are
 * read by casting to it.
 */
using System;
using System.IO;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.Exceptions;
using Melvitia.StringUtils;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.MspBootloaderProtocol
{
	/// <summary>
	///  Protokol komunikace s MSP bootloaderem
	/// </summary>
	public class MspBootloaderProtocol : Protocol
	{
		public MspBootloaderProtocol(Communication communication, ProtocolConfigration configuration) : base(communication, configuration)
		{
			packetBuilder = new MspBootloaderPacketBuilder();
		}

		protected override Type GetProtocolConfigurationType()
		{
			// Tells the base class which configuration type this protocol expects; InternalReceive
			// casts Configuration to this type.
			return typeof(MspBootloaderProtocolConfiguration);
		}

		protected override void InternalSend(Request request)
		{
			if (!(request is MspBootloaderProtocolRequest))
			{
				throw new ArgumentException("request must be of MspBootloaderProtocolRequest type");
			}
			MspBootloaderRequestPacket sendPacket = ((MspBootloaderProtocolRequest)request).Packet;
			try
			{
				packetBuilder.BuildPacket(sendPacket);
				CommunicationLog.Append(ServiceUtils.LogTypeEnum.DevicDebugInfoTx, new StringBuilder().AppendLine("MspBootloaderProtocol.InternalSend, After packet build").AppendLine("Packet").AppendTextWithIndent(sendPacket.ToDebugString()).ToString());
			}
			catch (DevCommException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw DevCommException.Create(ex, DevCommErrorEnum.SendRequestFailedBuildPacketErrorNotSpecified);
			}

			// Writes the whole RawPacket in one call, only after a successful build.
			comm.Write(sendPacket.RawPacket, 0, sendPacket.RawPacket.Length);
		}

		protected override void InternalReceive(Response response)
		{
			if (!(response is MspBootloaderProtocolResponse))
			{
				throw new ArgumentException("response must be of MspBootloaderProtocolResponse type");
			}

			MspBootloaderProtocolResponse mspBootloaderPacket = response as MspBootloaderProtocolResponse;

			// A request that expects no reply returns here without reading and leaves RawPacket
			// untouched.
			if (mspBootloaderPacket.ExpectedReceiveDataLength == 0)
			{
				return;
			}

			// Sized to the expected length up front; each byte read is stored at its own index.
			mspBootloaderPacket.Packet.RawPacket = new byte[mspBootloaderPacket.ExpectedReceiveDataLength];

			using (MemoryStream bufferStream = new MemoryStream())
			{
				byte readByte;
				// Covers the prefix part: the prefix length capped by the expected length, or the
				// whole reply when the prefix is null. Example: prefix {0x90} and length 4 reads
				// byte 0 here and bytes 1 to 3 in the next loop; a null prefix with length 3 reads
				// all three here, unchecked.
				for (int i = 0; (mspBootloaderPacket.ExpectedReceiveDataPrefix == null || i < mspBootloaderPacket.ExpectedReceiveDataPrefix.Length) && i < mspBootloaderPacket.ExpectedReceiveDataLength; i++)
				{
					// Kontroluje se zda se obdrzeny bajt nezmenil se zadanych hodnot
					if (i == 0)
					{
						// Only index 0 uses FirstCharToCharTimeout; every later byte in both loops
						// uses ChartToCharTimeout.
						readByte = ReadByte(bufferStream, ((MspBootloaderProtocolConfiguration)Configuration).FirstCharToCharTimeout);
					}
					else
					{
						readByte = ReadByte(bufferStream, ((MspBootloaderProtocolConfiguration)Configuration).ChartToCharTimeout);
					}
					mspBootloaderPacket.Packet.RawPacket[i] = readByte;
					// A mismatch ends the read at once; bytes already stored stay in RawPacket and
					// the rest of the reply is not read.
					if (mspBootloaderPacket.ExpectedReceiveDataPrefix != null && mspBootloaderPacket.ExpectedReceiveDataPrefix[i] != readByte)
					{
						throw DevCommException.Create(DevCommErrorEnum.UnexpectedResponse);
					}
				}

				// Starts after the prefix. A null prefix makes it start at the full length, so the
				// loop is skipped. With an empty prefix array the first loop does nothing, so
				// every byte is read here and even byte 0 uses ChartToCharTimeout. A prefix longer
				// than the expected length puts the start past the end.
				for (int i = mspBootloaderPacket.ExpectedReceiveDataPrefix == null ? mspBootloaderPacket.ExpectedReceiveDataLength : mspBootloaderPacket.ExpectedReceiveDataPrefix.Length; i < mspBootloaderPacket.ExpectedReceiveDataLength; i++)
				{
					mspBootloaderPacket.Packet.RawPacket[i] = ReadByte(bufferStream, ((MspBootloaderProtocolConfiguration)Configuration).ChartToCharTimeout);
				}
			}
		}

		public override void AfterSendHandler(Request request, Response response)
		{
			if (!(request is MspBootloaderProtocolRequest))
			{
				throw new ArgumentException("Request must be of MspBootloaderProtocolRequest type.");
			}
			if (!(response is MspBootloaderProtocolResponse))
			{
				throw new ArgumentException("Request must be of MspBootloaderProtocolResponse type.");
			}

			// Prefix and length are copied onto the response that InternalReceive reads; the
			// prefix array is shared, not copied.
			MspBootloaderProtocolRequest mspBootloaderProtocolRequest = request as MspBootloaderProtocolRequest;
			(response as MspBootloaderProtocolResponse).ExpectedReceiveDataPrefix = mspBootloaderProtocolRequest.ExpectedReceiveDataPrefix;
			(response as MspBootloaderProtocolResponse).ExpectedReceiveDataLength = mspBootloaderProtocolRequest.ExpectedReceiveDataLength;
		}
	}
}
