/*
 * Carries the result of a server call as event arguments: the data constructor marks success, and
 * the other two constructors mark failure, one of them also recording a status code, a reason code
 * and a message.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    using System;

    public class ServerResponse<T> : System.EventArgs
    {
        public ServerResponse(T data)
        {
            this.Data = data;
            this.IsSuccess = true;
        }

        public ServerResponse()
        {
            this.IsSuccess = false;
        }

        public ServerResponse(int statusCode, int reasonCode, string statusMessage)
        {
            this.IsSuccess = false;
            this.StatusCode = statusCode;
            this.ReasonCode = reasonCode;
            this.StatusMessage = statusMessage;
        }

        /// <summary>
        /// The setter is private, so only the constructor that was chosen decides success.
        /// </summary>
        public bool IsSuccess { get; private set; }

        public int StatusCode { get; set; }

        public int ReasonCode { get; set; }

        public string StatusMessage { get; set; }

        public T Data { get; private set; }
    }
}
