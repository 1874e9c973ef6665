/*
 * Uniform result of an API call. A response built from data alone is successful. Any constructor
 * that takes an error code marks the response unsuccessful, even when it also carries data.
 * ErrorCode stays 0 on success.
 */
namespace ApiCommunication.Network
{
    public class UniformResponse<T>
    {
        public T Data { get; private set; }

        public bool IsSuccessful { get; private set; }

        public long ErrorCode { get; private set; }

        public string ErrorDescription { get; private set; }

        public UniformResponse(long errorCode)
        {
            ErrorCode = errorCode;
            IsSuccessful = false;
        }

        public UniformResponse(T data, long errorCode, string errorDescription = null)
        {
            Data = data;
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
            IsSuccessful = false;
        }

        public UniformResponse(T data)
        {
            Data = data;
            IsSuccessful = true;
        }
    }
}
