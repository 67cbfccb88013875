using System;
using System.Runtime.Serialization;

namespace brimebex.Common
{
    /// <summary>
    /// 方法执行结果封装。
    /// </summary>
    [DataContract]
    public struct Result
    {
        private int _statusCode;
        private String _message;

        /// <summary>
        /// 初始化 <see cref="Result"/> 类型的新实例。
        /// </summary>
        /// <param name="success">操作是否成功。</param>
        public Result(bool success)
        {
            if (success)
            {
                _statusCode = 1;
                _message = "操作成功！";
            }
            else
            {
                _statusCode = 0;
                _message = "操作失败！";
            }
        }

        /// <summary>
        /// 初始化 <see cref="Result"/> 类型的新实例。
        /// </summary>
        /// <param name="message">消息。</param>
        public Result(string message)
        {
            // A message alone means failure, with status code 0.
            _statusCode = 0;
            _message = message;
        }

        /// <summary>
        /// 初始化 <see cref="Result"/> 类型的新实例。
        /// </summary>
        /// <param name="success">操作是否成功。</param>
        /// <param name="message">消息。</param>
        public Result(bool success, string message)
        {
            _statusCode = success ? 1 : 0;
            _message = message;
        }

        /// <summary>
        /// 初始化 <see cref="Result"/> 类型的新实例。
        /// </summary>
        /// <param name="statusCode">操作返回状态码。</param>
        /// <param name="message">消息。</param>
        public Result(int statusCode, string message)
        {
            _statusCode = statusCode;
            _message = message;
        }

        /// <summary>
        /// 获取或设置表示操作是否成功。
        /// </summary>
        [DataMember]
        public bool Success
        {
            // Only status code 1 reads as success. Any other code, for example 2 or -1, reads as
            // failure.
            get { return _statusCode == 1; }
            set
            {
                // This overwrites any custom status code with 1 or 0.
                _statusCode = value ? 1 : 0;
            }
        }

        /// <summary>
        /// 操作状态码。
        /// </summary>
        [DataMember]
        public int StatusCode
        {
            get { return _statusCode; }
            set { _statusCode = value; }
        }

        /// <summary>
        /// 操作返回的消息。
        /// </summary>
        [DataMember]
        public string Message
        {
            // This never returns null. A default Result has a null message and code 0, so it reads
            // as a failure with an empty message.
            get { return _message == null ? string.Empty : _message; }
            set { _message = value; }
        }

        /// <summary>
        /// 重置当前对象为默认状态。
        /// </summary>
        public void Reset()
        {
            // This leaves the same observable state as default(Result): failure with an empty
            // message.
            _message = string.Empty;
            _statusCode = 0;
        }
    }
}
