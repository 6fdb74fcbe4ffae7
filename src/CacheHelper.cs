/*
 * Writes a list to a named file by adding it to a MessageData packet and saving the packet's
 * bytes, and reads such a file back into a new packet whose Pakcet2Object is given the caller's
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CacheHelper
{
    /// <summary>
    /// Both methods share this field; DataCaching replaces it on every call, while CacheLoading
    /// creates one only if none exists yet.
    /// </summary>
    public static FileIO fileIO;

    /// <summary>
    /// 数据缓存
    /// </summary>
    /// <param name="name">表名</param>
    /// <param name="list">表对应的类序列化的数据</param>
    public static void DataCaching<T>(string name, List<T> list)
    {
        fileIO = new FileIO();
        MessageData messageData = new MessageData();
        //向数据包中添加数据
        messageData.AddObject(list);
        //数据打包
        messageData.ToDataBytes();
        //写入文件中
        fileIO.SaveFile(name, messageData.ToDataBytes());
    }


    public static void CacheLoading<T>(string name,List<T> list)
    {
        if (fileIO == null)
        {
            fileIO = new FileIO();
        }
        //读取文件
        byte[] bytes = fileIO.ReadFile(name);
        //创建数据包
        MessageData dataLoading = MessageData.CreateMessage(bytes);
        //解析数据包
        dataLoading.Pakcet2Object(list);
    }
}
