using EQ;
using System;

namespace Common.Timing
{
    public class PushItemEx
    {
        /// <summary>
        /// 车速(Short)
        /// </summary>
        public decimal s { get; set; }

        /// <summary>
        /// 累计行驶里程 单位M(Int32)
        /// </summary>
        public int u { get; set; }

        /// <summary>
        /// 总油耗 单位L(Int32)
        /// </summary>
        public int m { get; set; }

        /// <summary>
        /// 环境温度 单位：℃(Int32)
        /// </summary>
        public int e { get; set; }

        /// <summary>
        /// 状态及报警(Char)
        /// </summary>
        public char a { get; set; }

        /// <summary>
        /// 方向 单位:度(Int32)
        /// </summary>
        public int d { get; set; }

        /// <summary>
        /// 经纬度定位
        /// </summary>
        public GpsPoint g { get; set; }
    }
}
