/*
 * Numeric codes for rejected HTTP requests: bad headers, bad model, bad code.
 */
namespace Sellerix.Protocol.Http.Enums
{
    public enum HttpErrorCode
    {
        InvalidRequestHeaders = 32668,
        InvalidRequestModel = 32667,
        BadCode = 32666
    }

}
