/*
 * A thin bridge to the Android class com.lanbevan.share.ShareNativeUtils. InitSharePlugins must
 * run first: until it does, share is null and every share call throws. The ShareImage and
 * ShareTuwen methods turn a logo name into a Java static method name, and a name they don't know
 * does nothing. Both helpers pass the content entries path, title, description and url, in that
 * order; a missing key gives null and ToString then throws.
 */
using UnityEngine;
using System.Collections;

public class ShareJavaInterface
{
	private AndroidJavaClass share;
	
	public void InitSharePlugins()
	{
		share = new AndroidJavaClass("com.lanbevan.share.ShareNativeUtils"); 
		// The cast to object makes CallStatic receive the string array as a single argument rather
		// than spread it across its params object array.
		share.CallStatic("InitSharePlatformId",(object)(new string[]{ShareConfigProfile.WECHAT_APP_ID, ShareConfigProfile.QQ_APP_ID, ShareConfigProfile.WEIBO_APP_KEY}));
	}

	public void ShareImage(Hashtable content, string platform)
	{
		switch (platform) {
		case "logo_wechat":
			ShareImageToWhickPlatform(content,"WechatShareImageToFriend");
			break;
		case "logo_wechatmoments":
			ShareImageToWhickPlatform(content,"WechatShareImageToMoment");
			break;
		case "logo_qq":
			ShareImageToWhickPlatform(content,"QQShareImage");
			break;
		case "logo_qzone":
			// QZone takes the picture-and-text route even when only an image is being shared.
			ShareTuwenToWhickPlatform(content, "QZoneShareTuwen");//QZone分享图片时会新闻
			break;
		case "logo_sinaweibo":
			ShareImageToWhickPlatform(content,"WeiboShareImage");
			break;
		default:
			break;
		}
	}
	
	public void ShareTuwen(Hashtable content, string platform)
	{
		switch (platform) {
		case "logo_wechat":
			ShareTuwenToWhickPlatform(content,"WechatShareTuwenToFriend");
			break;
		case "logo_wechatmoments":
			ShareTuwenToWhickPlatform(content,"WechatShareTuwenToMoment");
			break;
		case "logo_qq":
			ShareTuwenToWhickPlatform(content,"QQShareTuwen");
			break;
		case "logo_qzone":
			ShareTuwenToWhickPlatform(content, "QZoneShareTuwen");
			break;
		case "logo_sinaweibo":
			ShareTuwenToWhickPlatform(content,"WeiboShareTuwen");
			break;
		default:
			break;
		}
	}
	
	public void ShareImageToWhickPlatform(Hashtable content, string methodName)
	{
		share.CallStatic(methodName,(object)(new string[]{content["path"].ToString(), content["title"].ToString(), content["description"].ToString(), content["url"].ToString()}));
	}
	
	public void ShareTuwenToWhickPlatform(Hashtable content, string methodName)
	{
		share.CallStatic(methodName,(object)(new string[]{content["path"].ToString(), content["title"].ToString(), content["description"].ToString(), content["url"].ToString()}));
	}
}
