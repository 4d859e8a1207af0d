namespace Renveto.ZPVIP.AutoUpdate
{
    //升级方式  0标识压缩包、1表示分段  2标识程序自升级，需要运行安装包
    public enum UpgradeWayType
    {
        //升级包zip
        UpgradeWayType_Zip = 0,
        //分段升级包
        UpgradeWayType_Part,
        //应用程序升级包
        UpgradeWayType_Exe
    }

    //客户端最新状态判断
    public enum UpdateClientType
    {
        //强制升级弹窗
        UpdateClientType_Force = 0,
        //手动升级弹窗
        UpdateClientType_Manual,
        //当前版本已经是最新版本
        UpdateClientType_Newest,
    }

    //当前客户端状态
    public enum CurrentClientStatus
    {
        //	客户端当前是可用状态
        CurrentClientStatus_Usable = 0,
        //	解决完用户操作，立即执行关闭客户端
        CurrentClientStatus_Close,
        //	解决完用户操作，立即执行shutdown客户端
        CurrentClientStatus_Shutdown,
    }

}
