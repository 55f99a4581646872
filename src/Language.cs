/*
 * Holds the UI text as static properties with built-in Chinese defaults. ReadLanguage uses
 * reflection to overwrite each public static property with the application resource whose key
 * equals the property name. Values are copied at the time of the call, so later resource changes
 * show only after another call.
 */
using System;
using System.Reflection;
using System.Windows.Controls;

namespace nordeTia.DynamikLight
{
    public static class Language
    {
        public static void ReadLanguage()
        {
            object value;
            // Only public static properties are found, so every property below takes part, and a
            // new one needs no other registration.
            var pinfos = typeof(Language).GetProperties(BindingFlags.Static | BindingFlags.Public);

            foreach (var pinfo in pinfos)
            {
                // Each property has its own try, so one failure does not stop the rest.
                try
                {
                    // When no resource has this key, FindResource throws, and the property keeps
                    // its default.
                    value = System.Windows.Application.Current.FindResource(pinfo.Name);
                    // Reflection uses the private setter. A resource of a type other than string
                    // makes SetValue throw, and the default is kept.
                    pinfo.SetValue(null, value);
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// The property name is the resource key, so renaming a property makes it silently keep its
        /// default text.
        /// </summary>
        public static string Normal_BS0005 { get; private set; } = "是";
        public static string Normal_BS0006 { get; private set; } = "否";
        public static string Normal_BS0007 { get; private set; } = "确定";
        public static string Normal_BS0008 { get; private set; } = "取消";
        public static string Main_BS0001 { get; private set; } = "我的设备";
        public static string Main_BS0002 { get; private set; } = "设置";
        public static string Main_BS0003 { get; private set; } = "显示";
        public static string Main_BS0004 { get; private set; } = "关闭";
        public static string Main_BS0006 { get; private set; } = "性能";
        public static string DeviceInfo_MS0001 { get; private set; } = "灯光服务程序异常。";
        public static string DeviceInfo_MS0002 { get; private set; } = "未发现";
        public static string DeviceInfo_MS0003 { get; private set; } = "正在升级设备，请不要关闭软件,否则可能会导致灯光功能无法使用。";
        public static string DeviceInfo_MS0004 { get; private set; } = "正在初始化设备";
        public static string DeviceInfo_MS0005 { get; private set; } = "该动作将会使此设备脱离ATMOS SYNC，是否继续？";
        public static string DeviceInfo_MS0006 { get; private set; } = "检测到未安装内存灯光驱动，正在进行修复。";
        public static string Update_MS0001 { get; private set; } = "更新程序";
        public static string Update_MS0002 { get; private set; } = "启动失败，";
        public static string Update_MS0003 { get; private set; } = "存在新版本，但当前版本不支持更新，请前往官网(";
        public static string Update_MS0004 { get; private set; } = ")下载最新版本。";
        public static string Update_MS0005 { get; private set; } = "当前版本为最新版本。";
        public static string Update_MS0006 { get; private set; } = "服务器内部错误。错误代码：";
        public static string Update_MS0007 { get; private set; } = "未发现指定文件。";
        public static string Update_MS0008 { get; private set; } = "检测到新版本:";
        public static string Update_MS0009 { get; private set; } = "是否更新？";
        public static string DataConverter_BS0001 { get; private set; } = "显卡";
        public static string DataConverter_BS0002 { get; private set; } = "主板";
        public static string DataConverter_BS0003 { get; private set; } = "键盘";
        public static string DataConverter_BS0004 { get; private set; } = "鼠标";
        public static string DataConverter_BS0005 { get; private set; } = "常亮";
        public static string DataConverter_BS0006 { get; private set; } = "呼吸";
        public static string DataConverter_BS0007 { get; private set; } = "闪烁";
        /// <summary>
        /// DataConverter_BS0008 and DataConverter_BS0013 have the same default text but are
        /// separate keys, so resources can set them apart.
        /// </summary>
        public static string DataConverter_BS0008 { get; private set; } = "渐变";
        public static string DataConverter_BS0009 { get; private set; } = "流动";
        public static string DataConverter_BS0010 { get; private set; } = "脉冲";
        public static string DataConverter_BS0011 { get; private set; } = "单色";
        public static string DataConverter_BS0012 { get; private set; } = "自定义";
        public static string DataConverter_BS0013 { get; private set; } = "渐变";
        public static string DataConverter_BS0014 { get; private set; } = "Razer联动";
        public static string DataConverter_BS0015 { get; private set; } = "跃动";
        public static string DataConverter_BS0016 { get; private set; } = "音乐";
        public static string DataConverter_BS0017 { get; private set; } = "睡眠";
        public static string DataConverter_BS0018 { get; private set; } = "内存";
        public static string DataConverter_BS1001 { get; private set; } = "未知";
        public static string Z390_MS0001 { get; private set; } = "矫正成功。";
    }


}
