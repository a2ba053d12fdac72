/*
 * Byte-sized codes naming the HTTP verb that an operation uses.
 */
namespace Sellerix.Protocol.Http.Enums
{
	public enum HttpMethodType : byte
	{
		Get = 0x00,
		Post = 0x01,
		Put = 0x02,
		Delete = 0x03
	}
}
