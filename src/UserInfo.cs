/// <summary>
/// 라이선스 서버 로그인 응답의 사용자 정보 (시간은 1970-01-01 UTC 기준 초)
/// </summary>
[System.Serializable]
public class UserInfo
{
    public long userIDX;
    public string userID;
    public string userMail;
    public string userOrganization;
    public string userNation;
    public int conccurentMaxCount;
    public long lastConnectionTime;
    public long totalPlayTime;
    public long expireTime;
    public int adminAccount;
    public string preset_name;
    public string runner_key;
    // "yyyy-MM-dd HH:mm:ss"
    public string maintenance_time;
}
