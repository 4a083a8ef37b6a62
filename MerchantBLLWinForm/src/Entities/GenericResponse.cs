/*
 * Carries the outcome of one ApiManagers call: status name, raw or deserialized body, unauthorized
 * flag and error code.
 */
namespace MerchantBLLWinForm.Entities
{
    public class GenericResponse
    {
        public string Status { get; set; }
        public object Response { get; set; }
        public bool Unauthorized { get; set; }
        public string ErrorValue { get; set; }
        public string ErrorCode { get; set; }

        public GenericResponse()
        {

        }
    }
}
