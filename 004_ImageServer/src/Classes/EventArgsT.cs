/*
 * Carries one typed payload for events, such as handler image lists.
 */
using System;

namespace ImageServer.Classes
{
    public class EventArgsT<T> : EventArgs
    {
        public T Data { get; set; }

        public EventArgsT(T data)
        {
            Data = data;
        }
    }
}
