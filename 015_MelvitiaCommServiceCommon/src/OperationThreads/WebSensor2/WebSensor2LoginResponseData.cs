/*
 * Result of the WebSensor2 login operation: the two bytes LogUser and UserR, with a debug text
 * that lists each on its own line via StringHelper.DbgFmtEx.
 */
using System.Text;
using System.Runtime.Serialization;

using Melvitia.StringUtils;

namespace Melvitia.CommService.Common.OperationThreads.WebSensor2
{
	[DataContract]
	public class WebSensor2LoginResponseData : WebSensor2ResponseData
	{
		[DataMember]
		public byte LogUser { get; set; }
		
		[DataMember]
		public byte UserR { get; set; }
		
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(LogUser, "LogUser"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(UserR, "UserR"));			
			
			return stringBuilder.ToString();
		}
	}
}
