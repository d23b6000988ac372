/*
 * Sharing IDs kept as compile-time constants. ShareJavaInterface passes WECHAT_APP_ID, QQ_APP_ID
 * and WEIBO_APP_KEY, in that order, to the Android plugin when it starts.
 */
using UnityEngine;

public class ShareConfigProfile
{
	public const string SHARESDK_ID = "YOUR_SHARESDK_APP_ID";//sharesdk应用程序cid
	
	public const string WECHAT_APP_ID = "YOUR_WECHAT_APP_ID";//微信官方公众平台appid
	public const string WECHAT_APP_SECRET = "YOUR_WECHAT_APP_SECRET";//微信官方公众平台appsecret
	
	public const string QQ_APP_ID = "YOUR_QQ_APP_ID";//QQ空间appkey
	public const string QQ_APP_KEY = "YOUR_QQ_APP_KEY";//QQ空间appsecret

	public const string WEIBO_APP_KEY = "YOUR_WEIBO_APP_KEY";//微博appkey
	public const string WEIBO_APP_SECRET = "YOUR_WEIBO_APP_SECRET";//微博appsecret
	public const string WEIBO_REDIRECT_URI = "http://www.learnplay.example/";//回调地址
}
