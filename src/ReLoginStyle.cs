/// <summary>
/// Chooses how much data a relogin refreshes: player only or all.
/// </summary>
public enum ReLoginStyle
{
    OnlyPlayer,           // 只是重新刷新真实玩家数据
    AllData,              // 重新开始刷新应该服务器的所有数据
}
