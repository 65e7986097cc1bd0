using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Evolution.Common
{
    /// <summary>
    /// Exception that is passed from a remote system to the local
    /// </summary>
    [Serializable]
    public class RemoteException : Exception
    {
        public RemoteException()
        { }

        public RemoteException(string message)
            : base(message)
        { }

        public RemoteException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Serialization constructor. Without it, a serialized RemoteException cannot be rebuilt on
        /// the receiving side.
        /// </summary>
        protected RemoteException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
