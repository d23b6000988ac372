/*
 * Static helpers that wrap System.IO file and folder calls. On an exception they pass the message,
 * tagged with the helper's name, to GlobleMessage.ShowDebugMessage and return false, an empty
 * string, 0 or null instead of throwing. The helpers that list or measure a folder call
 * Directory.CreateDirectory first, so asking about a missing folder creates it and gives empty
 * results. FileStyle is a plain record of strings describing one file's type id, local path, name
 * and server path.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

/// <summary>  
/// 文件工具类（因为游戏客户端有客户数据、图片数据等需要下载到客户端，并且需要更新，本类主要用来存储数据到相应目录，并且读取相应目录数据）
/// </summary>  
public class FileManage
{
		/// <summary>  //构造  
		/// constructed.  
		/// </summary>  
		public  FileManage(){
			
		}
	
		/// <summary>  //是否存在路径
		/// is existing file path.  
		/// </summary>  
		public static bool FileExists(string path){
				if(File.Exists(path)){
					return true;
				}
				return false;
		}
	 

		/// <summary>  //创建文件
		/// create file  
		/// </summary>  
		public static bool CreateFile(string path){  
				try
				{
						// File.Create returns an open stream, and disposing it releases the handle
						// at once; an existing file is truncated to zero length.
						File.Create(path).Dispose();
						return true;
				}
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"     CreateFile");
						return false;
				}
		}  
 

		/// <summary>  //删除文件
		/// delete file  
		/// </summary>  
		public static bool DeleteFile(string path){  
				try
				{
						// In .NET, File.Delete does not throw for a file that does not exist, so
						// this returns true in that case.
						File.Delete(path);
						return true;
				}
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"     DeleteFile");
						return false;
				}
		}  
	 

		/// <summary>  //读取文件
		/// read file  
		/// </summary>  
		public static string ReadFile(string path){
				try
				{
						// Reads the file as UTF-8; because a failure also returns an empty string,
						// an empty file and an unreadable file look the same to the caller.
						StreamReader sr =  new StreamReader(path,Encoding.UTF8);
						string content = sr.ReadToEnd();
						sr.Dispose();
						return content;
				}
				catch (Exception mes)
				{
						GlobleMessage.ShowDebugMessage(mes.Message+"     ReadFile");
						return string.Empty ;
				}
		}  

		/// <summary>  //向文件写入内容
		/// write-in file of content  
		/// </summary>  
		public static bool WriteToFile(string path,string content){ 
				try
				{
						// Only overwrites an existing file and returns false without creating one;
						// SetLength(0) truncates first so that shorter content leaves no old bytes
						// behind.
						if (!File.Exists(path)) {
								return false;		
						}
						FileStream fs = new FileStream(path,FileMode.Open); 
						fs.SetLength(0);
						StreamWriter sw = new StreamWriter(fs);
						sw.Write(content);
						sw.Flush();
						sw.Close();
						fs.Close();
						fs.Dispose();		
						return true;
				}
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"         WriteToFile");
						return false;
				}
		}  

		/// <summary>  //向文件写入内容
		/// write-in file of content  
		/// </summary>  
		public static bool CreateWriteToFile(string path,string content){  
				try
				{				
						// Unlike WriteToFile, this creates the file when it is missing, then
						// truncates and writes it the same way.
						FileStream fs = new FileStream(path,FileMode.OpenOrCreate); 
						fs.SetLength(0);
						StreamWriter sw = new StreamWriter(fs);
						sw.Write(content);
						sw.Flush();
						sw.Close();
						fs.Close();
						fs.Dispose();		
						return true;
				}
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"                   CreateWriteToFile");
						return false;
				}
		}

		/* 文件夹操作 */
		/// <summary>  
		/// 判断文件夹是否存在  
		/// </summary>
		public static bool DirectoryExists(string path)
		{	
				if (Directory.Exists(path))
				{
					return true;
				}
				return false;
		}

		/// <summary>  
		/// 移动文件夹  
		/// </summary>
		public static bool MoveDirectory(string sourcePath,string destPath)
		{
				try
				{
						// Directory.Move fails, and this returns false, when destPath already
						// exists.
						Directory.Move(sourcePath,destPath);
						return true;
				}
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"            MoveDirectory");
						return false;
				}
		}


		/// <summary>  
		/// 创建文件夹  
		/// </summary>  
		public static bool CreateDirectory(string path)
		{
				try
				{
						Directory.CreateDirectory(path);
						return true;
				}
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"      CreateDirectory");
						return false;
				}
		}
	
		/// <summary>  
		/// 删除文件夹  
		/// </summary>  
		public static bool DeleteDirectory(string path)
		{
				try
				{
						// Passing true deletes all files and subfolders as well; a folder that is
						// not empty would otherwise make the call fail.
						Directory.Delete(path,true);
						return true;
				}
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"        DeleteDirectory");
						return false;
				}
		}
	
 

		/// <summary>  
		/// 获得文件夹大小
		/// </summary> 
		public static long DirectorySize(string path)
		{							
				try
				{
						long size = 0;
						// Adds up the file lengths at every level: files of 10 and 20 bytes plus a
						// subfolder holding 5 bytes give 35. A failure inside a subfolder counts
						// only that subtree as 0.
						DirectoryInfo d = Directory.CreateDirectory(path);
						FileInfo[] fs = d.GetFiles();
						foreach(FileInfo fi in fs)
						{
								  
								size += fi.Length;
						}
						DirectoryInfo [] subs = d.GetDirectories();
						if(subs.Length>=0)
						{
								for(int i=0;i<subs.Length;i++)
								{
									  size+=DirectorySize(subs[i].FullName); 					
								}
						}
						return size;
				}
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"       DirectorySize");
						return 0;
				}
    	}

		public static long FileSize (string path)
		{
				try {
						long size = 0;
						// A missing file makes Length throw FileNotFoundException, so the result
						// is 0, the same as for an empty file.
						FileInfo d = new FileInfo (path);
						size = d.Length;
						return size;
				} catch (Exception e) {
						GlobleMessage.ShowDebugMessage (e.Message + "       DirectorySize");
						return 0;
				}

		}

		/// <summary>  
		/// 获得文件夹里文件列表属性信息
		/// </summary> 
		public static FileInfo [] GetDirectoryFils(string path)
		{				
				try
				{
						// Returns only the files at the top level of the folder, not those in its
						// subfolders.
						DirectoryInfo d = Directory.CreateDirectory(path);
						FileInfo[] fs = d.GetFiles();
						return fs;
				}
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"       DirectorySize");
						return null;
				}
		   }

		/// <summary>  
		/// 获得文件夹里文件夹列表信息
		/// </summary> 
		public static DirectoryInfo [] GetDirectorys(string path)
		{				
				try
				{
						DirectoryInfo d = Directory.CreateDirectory(path);
						DirectoryInfo [] subs = d.GetDirectories();
						return subs;
			    }
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"       DirectorySize");
						return null;
				}
    	}


		/// <summary>  
		/// write-in file of content ，将byte数组信息写入到文件里
		/// </summary>  
		public static bool WriteToFile(string path,byte[] info,int length){  
				try
				{
						if(!File.Exists(path))
						{
								return false;
						}			
						// Writes the first length bytes of info in place of the file's contents; a
						// length larger than info makes Write throw, so the method returns false.
						FileStream fs = new FileStream(path,FileMode.Open); 
						fs.SetLength(0);
						fs.Write(info,0,length);
						fs.Close();
						fs.Dispose();		
						return true;
				}
				catch (Exception e)
				{
						GlobleMessage.ShowDebugMessage(e.Message+"         WriteToFile位数组写入文件");
						return false;
				}
		}  
} 

public class FileStyle{
		
		/// <summary>
		/// Each field defaults to an empty string, never null, so callers can compare or
		/// concatenate the fields without checking them first.
		/// </summary>
		public string  id = string.Empty ; 							//资源描述类型id,
		public string  localPath =string.Empty ;   							//本地路径
		public string  fileName =string.Empty ; 								//文件名字
		public string  servicePath = string.Empty;							//服务器上文件路径
		
			
		public  FileStyle(){
			
		}
} 
