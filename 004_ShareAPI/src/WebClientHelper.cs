/*
 * Writes a request body and gets the response through begin/end callbacks, so SendRequest returns
 * before any network work ends. The request-stream callback writes and closes the body, then
 * starts the response; OnResponse turns the response or its exception into a RequestCompleted
 * call. Each failure path ends in OnCompleted with a null stream and the exception, on whatever
 * thread ran the callback.
 */
using System;
using System.IO;
using System.Net;

namespace ShareAPI
{
    /// <summary>
    /// Sends one request with a body without blocking: the body is written through the async
    /// request stream, then the response is awaited, and RequestCompleted carries the response
    /// stream or the error together with the user state given to the constructor.
    /// </summary>
    internal class WebClientHelper
    {
        private readonly object userState;

        public WebClientHelper(object userState)
        {
            this.userState = userState;
        }

        public string Method { get; set; }

        public event EventHandler<RequestCompletedEventArgs> RequestCompleted;

        public void SendRequest(WebRequest request, byte[] body, string contentType)
        {
            request.Method = Method;
            request.ContentType = contentType;
            // Set before the stream is requested; a null body throws here, outside the try,
            // straight to the caller.
            request.ContentLength = body.Length;
            try
            {
                request.BeginGetRequestStream(writeResult =>
                {
                    try
                    {
                        using (Stream stream = request.EndGetRequestStream(writeResult))
                        {
                            stream.Write(body, 0, body.Length);
                        }

                        // The request is passed as state so OnResponse can end it without a field.
                        request.BeginGetResponse(OnResponse, request);
                    }
                    catch (Exception ex)
                    {
                        OnCompleted(null, ex);
                    }
                }, null);
            }
            catch (Exception ex)
            {
                OnCompleted(null, ex);
            }
        }

        private void OnResponse(IAsyncResult result)
        {
            Stream response = null;
            Exception error = null;
            try
            {
                // The stream reaches subscribers unread and undisposed; they own it.
                response = ((WebRequest)result.AsyncState).EndGetResponse(result).GetResponseStream();
            }
            catch (Exception ex)
            {
                error = ex;
            }

            OnCompleted(response, error);
        }

        private void OnCompleted(Stream response, Exception error)
        {
            // The local copy keeps the null check and the call on the same delegate.
            EventHandler<RequestCompletedEventArgs> handler = RequestCompleted;
            if (handler != null)
            {
                handler(this, new RequestCompletedEventArgs(response, error, userState));
            }
        }
    }
}
