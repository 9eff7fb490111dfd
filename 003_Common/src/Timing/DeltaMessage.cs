namespace Common.Timing
{
    using System;
    using Common.Tools;

    /// <summary>
    /// Class representing a delta message to be cached and send to clients
    /// </summary>
    public class DeltaMessage
    {
        /// <summary>
        /// Create new instance
        /// </summary>
        public DeltaMessage() { }

        /// <summary>
        /// Create new instance
        /// </summary>
        /// <param name="eventId">Id of event</param>
        /// <param name="dataType">If of data type</param>
        /// <param name="data">Data object</param>
        /// <param name="type">Type of delta item</param>
        public DeltaMessage(int eventId, DataType dataType, object data, NotifyType type = NotifyType.ADDED)
        {
            EventId = eventId;
            CrTime = DateTime.Now;
            this.DataType = dataType;
            this.Type = type;
            if (data is string)
            {
                this.Data = data?.ToString();
                return;
            }

            this.Data = JsonTools.Serialize(data);
        }

        /// <summary>
        /// Type of data
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// JSON serialized version of data
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Time of delta message created
        /// </summary>
        public DateTime CrTime { get; set; }

        /// <summary>
        /// Unique id of event
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Type of change
        /// </summary>
        public NotifyType Type { get; set; }

        /// <summary>
        /// Id of event
        /// </summary>
        public int EventId { get; set; }

        /// <summary>
        /// Get <see cref="Data"/> as type T
        /// </summary>
        /// <typeparam name="T">The datatype to valuate <see cref="Data"/></typeparam>
        /// <returns>The data in type T</returns>
        public T GetData<T>()
        {
            try
            {
                return JsonTools.Deserialize<T>(Data);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

}
