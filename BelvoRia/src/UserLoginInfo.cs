namespace BelvoRia
{
	/// <summary>
	/// 登录用户信息：用户名、密码、帐户级别（UserInfoFileManager 读写，GUIPublic.gCurrentUserInfo 保存当前用户）
	/// </summary>
	public class UserLoginInfo
	{
		public string userName;
		public string UserPwd;
		/// <summary>
		/// ENUM_ACCOUNT_ADMIN (0) until a user logs on.
		/// </summary>
		public UserAccountType UserLevel;

		public UserLoginInfo()
		{
		}
	}
}
