using OpenExpressApp.MetaAttribute;
namespace OpenExpressApp.Module.Library
{
    /// <summary>
    /// 周期类型
    /// </summary>
    public enum CycleType
    {
        /// <summary>
        /// 周
        /// </summary>
        [EnumAttr("周")]
        Week = 0,

        /// <summary>
        /// 月
        /// </summary>
        [EnumAttr("月")]
        Month,

        /// <summary>
        /// 年
        /// </summary>
        [EnumAttr("年")]
        Year,

        /// <summary>
        /// 日
        /// </summary>
        [EnumAttr("日")]
        Day,

        /// <summary>
        /// 小时
        /// </summary>
        [EnumAttr("小时")]
        Hour
    }
}
