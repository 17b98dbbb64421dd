/*
 * Loads the bundled Texts/LocList XML and returns the Name attributes of one level under its
 * Location root, going down one level for each key that matches.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

namespace Tool
{
    public class LocListHelper : MonoBehaviour
    {

        /// <summary>
        /// keys：特定信息名路径
        /// 如果为空返回 Location下所有信息List列表，
        /// 如果有则返回 所有节点名称与该信息名的 对应List列表
        /// </summary>
        /// <returns></returns>
        public static List<string> ReadLocalXML(params string[] keys)
        {
            List<string> list = new List<string>();
            /*1.加载XML文件*/
            TextAsset address = Resources.Load("Texts/LocList") as TextAsset;
            var ms = new MemoryStream(address.bytes);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(ms);
            XmlNode levelListXmlNode = xmlDoc.SelectSingleNode("Location");
            list = new List<string>();
            int j = 0;

            // With keys "A" and "B", the child named A is entered, the list is reset and j becomes
            // 1, and the scan restarts on A's children looking for B. Names gathered before a
            // match are thrown away. If a key is never found, the list holds that level's names,
            // and each child scanned must carry a Name attribute.
            for (int i = 0; i < levelListXmlNode.ChildNodes.Count; i++)
            {
                //遍历到特定节点
                if (keys != null && keys.Length>0 && keys[j] == levelListXmlNode.ChildNodes[i].Attributes["Name"].Value)
                {
                    levelListXmlNode = levelListXmlNode.ChildNodes[i];
                    // A matched node with exactly one child is treated as a wrapper, and its child
                    // is used instead.
                    if(levelListXmlNode.HasChildNodes && levelListXmlNode.ChildNodes.Count == 1)
                    {
                        levelListXmlNode = levelListXmlNode.ChildNodes[0];
                    }
                    if(j< keys.Length - 1)
                    {
                        j++;
                    }
                    i = -1;
                    list = new List<string>();
                    continue;
                }

                //添加下层节点名称
                list.Add(levelListXmlNode.ChildNodes[i].Attributes["Name"].Value);

            }
            return list;
        }
    }
}
