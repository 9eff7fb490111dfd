/*
 * Bundles what a diploma needs: a result set, a DataSet, the event, a statistic item and a report
 * string.
 */
using EQ.Data;
using System.Data;

namespace Common.Timing
{
    public class DiplomaData
    {
        public Resultset Resultset { get; set; }
        public DataSet Data { get; set; }
        public Event Event { get; set; }
        public StatisticItem StatisticItem { get; set; }
        public string Report { get; set; }
    }
}
