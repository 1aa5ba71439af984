/*
 * Defines the serializable base of every operation request sent to the service, and the
 * credentials some requests carry. The KnownType lists let the data contract serializer recognise
 * each derived request type sent in place of the abstract base. A new request class must be
 * reachable from one of these lists, or it fails to serialize.
 */
using System.Text;
using System.Runtime.Serialization;

using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Common.OperationThreads.WebSensor2;
using Melvitia.CommService.Common.OperationThreads.MspBootloader;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.CommService.Common.OperationThreads.FlashMonitor;

namespace Melvitia.CommService.Common
{

	[DataContract]
	[KnownType(typeof(RSLoggerRequestData))]
	[KnownType(typeof(MultiloggerRequestData))]
	[KnownType(typeof(XPortRequestData))]
	[KnownType(typeof(CommeterRequestData))]
	[KnownType(typeof(OpRequestDataWithSecureCommCredentials))]
	[KnownType(typeof(MspBootloaderRequestData))]
	[KnownType(typeof(SgxSensorRequestData))]
	[KnownType(typeof(LoraSensorRequestData))]
	[KnownType(typeof(FlashMonitorRequestData))]
	[KnownType(typeof(OpChainSuccessorRequestData))]
	public abstract class OpRequestData : OperationData
	{
		#region DataMembers
		
		[DataMember]
		public bool StartCommSNCheckSkipRequested
		{
			get; set;
		}
		#endregion
		
		public OpRequestData()
		{
			StartCommSNCheckSkipRequested = false;
		}
		
		/// <summary>
		/// Validation hook that does nothing here; the shown overrides throw ArgumentNullException
		/// or ArgumentOutOfRangeException for invalid content.
		/// </summary>
		public virtual void Verify()
		{
		}
		
		/// <summary>
		/// Debug text: a header line, the flag, then a blank line.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("class OpRequestData:");
			stringBuilder.Append("StartCommSNCheckSkipRequested = ").AppendLine(StartCommSNCheckSkipRequested.ToString());
			stringBuilder.AppendLine();
			return stringBuilder.ToString();				
		}
	}
	
	
	/// <summary>
	/// Adds credentials to requests for devices that use secure communication; the property stays
	/// null unless the client sets it.
	/// </summary>
	[DataContract]
	[KnownType(typeof(ULoggerRequestData))]
	[KnownType(typeof(WebSensor2RequestData))]
	public abstract class OpRequestDataWithSecureCommCredentials : OpRequestData
	{
		#region DataMembers
		
		[DataMember]
		public SecureCommCredentials SecureCommCredentials { get; set; }
		#endregion
		
		
	}
	
	[DataContract]
	public class SecureCommCredentials
	{
		public enum PasswordTypeEnum { StringAsUserTyped = 0, Sha1ComputedHash = 1 };
		
		[DataMember]
		public string Username { get; set; }
		[DataMember]
		public PasswordTypeEnum PasswordType { get; set; }
		[DataMember]
		public string Password { get; set; }  // only used when PasswordType == StringAsUserTyped
		[DataMember]
		public byte[] Sha1Pass { get; set; }  // only used when PasswordType == Sha1ComputedHash
		
		/// <summary>
		/// A new instance uses the typed-string form, with Username, Password and Sha1Pass all
		/// null.
		/// </summary>
		public SecureCommCredentials()
		{
			PasswordType = PasswordTypeEnum.StringAsUserTyped;
		}
	}
}
