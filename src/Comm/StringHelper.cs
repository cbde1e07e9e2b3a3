/*
 * Static helpers for building strings and file names. They cover reflection-based serialization of
 * a list into indexed key=value pairs, a file path generator that avoids existing names, stripping
 * of invalid file-name characters, and a shared table mapping platform labels to category names.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Comm
{
    public static class StringHelper
    {
        /// <summary>
        /// Produces one &amp;Type[i][Property]=value pair per element and public property, using
        /// the full type name. A List&lt;N.Foo&gt; holding one item with A=1 and B=x gives
        /// &amp;N.Foo[0][A]=1&amp;N.Foo[0][B]=x. Values are not URL-encoded, and a null value gives
        /// an empty string. Anything that is not a List&lt;T&gt;, or an empty list, yields an empty
        /// string.
        /// </summary>
        public static string FormatListArrToString<T>(object o)
        {
            string res = "";
            List<T> al = o as List<T>;
            if (al != null && al.Count > 0)
            {
                for (int i = 0; i < al.Count; i++)
                {
                    // GetProperties does not promise a fixed order, so the order of pairs within
                    // each element may vary.
                    foreach (var item in typeof(T).GetProperties())
                    {
                        var property = typeof(T).GetProperty(item.Name);
                        res += "&" + typeof(T).ToString() + "[" + i + "][" + item.Name + "]=" + property.GetValue(al[i], null);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// 文件不重名
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetNewPathForDupes(string path)
        {
            var dir = Path.GetDirectoryName(path);
            var name = Path.GetFileNameWithoutExtension(path);
            var ext = Path.GetExtension(path);
            int count = 1;
            string fullPath;
            // The suffix is added even when path is free. For a missing b.txt the result is
            // b(1).txt, and if b(1).txt exists it becomes b(2).txt.
            do
            {
                string newName = string.Format("{0}({1}){2}", name, count, ext);
                fullPath = Path.Combine(dir, newName);
                count++;
            } while (File.Exists(fullPath));
            return fullPath;
        }

        //过滤掉路径命名中不能出现的特殊字符
        public static string GetInvalidFileNameChars(string fileName)
        {
            StringBuilder sb = new StringBuilder(fileName);
            foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars()) sb.Replace(invalidFileNameChar.ToString(), string.Empty);
            return sb.ToString();
        }

        /// <summary>
        /// The table is public, static and mutable, so any code can change the lists at runtime.
        /// One entry holds a list with a single empty string, giving a Count of 1 rather than 0.
        /// </summary>
        public static Dictionary<string, List<string>> dicPlate = new Dictionary<string, List<string>>
        {
            {"火山",new List<string>(){"热门小视频"}},

            {"快手",new List<string>(){"热门小视频"}},

            {"抖音",new List<string>(){"热门小视频"}},

            {"微视",new List<string>(){"热门小视频"}},

            {"美拍",new List<string>(){"热门小视频","娱乐","搞笑","美食","舞蹈",
            "音乐","萌宠","游戏","时尚","健身","亲子","生活"}},

            {"西瓜",new List<string>(){"娱乐","汽车","搞笑","体育","三农","影视","科技","军事",
            "旅行","美食","社会","舞蹈","音乐","萌宠","游戏","财经","时尚","健康",
            "亲子","教育","少儿","文史","生活","其他"}},

            {"B站",new List<string>(){ "娱乐","汽车","搞笑","体育","影视",
            "科技","美食","舞蹈","音乐","萌宠","游戏","动漫",
            "时尚","生活","鬼畜","纪录片","创意","健身"}},

            {"波波",new List<string>(){"热门小视频"}},

            {"快视频",new List<string>(){""}},

            {"梨视频",new List<string>(){"娱乐","汽车","体育","科技","美食","社会","音乐","财经","生活"}},

            {"微博视频",new List<string>(){"娱乐","搞笑","体育","影视",
            "科技","社会","舞蹈","音乐","游戏","教育","生活"}},

            {"好看视频",new List<string>(){"娱乐","汽车","搞笑","体育","影视","科技","军事",
            "美食","社会","舞蹈","音乐","萌宠","游戏","小品","教育",
            "少儿","文史","生活","其他"}},

            {"网易视频",new List<string>(){"热门小视频","娱乐","汽车","搞笑","体育",
            "三农","科技","军事","美食","社会","音乐","萌宠","游戏",
            "财经","动漫","时尚","小品","生活","创意","健身","猎奇","其他"}},

            {"大鱼",new List<string>(){"热门小视频","娱乐","汽车","搞笑","体育","影视",
            "科技","军事","美食","音乐","萌宠","游戏","动漫","小品",
            "生活","创意","猎奇","演讲","星座"}},

            {"企鹅",new List<string>(){"热门小视频","娱乐","汽车","搞笑","体育","影视","科技",
            "军事","旅行","美食","音乐","萌宠","游戏","美女","动漫",
            "时尚","小品","亲子","原创","生活","纪录片","创意","猎奇"}},

            {"趣头条",new List<string>(){"娱乐","汽车","搞笑","体育","三农","影视","科技","军事",
            "旅行","美食","社会","舞蹈","音乐","萌宠","游戏",
            "财经","动漫","时尚","健康","小品","亲子","文史","生活","猎奇","其他"}},

            {"东方头条",new List<string>(){"热门小视频","娱乐","汽车","搞笑","体育","影视","科技",
            "旅行","社会","游戏","财经","动漫",
            "时尚","健康","小品","亲子","教育","公益","生活","纪录片","其他"}},

            {"土豆视频",new List<string>(){"娱乐","汽车","搞笑","体育","影视","科技",
            "美食","社会","音乐","萌宠","游戏","动漫"}},

            {"凤凰视频",new List<string>(){"热门小视频","娱乐","搞笑","体育","影视",
            "科技","军事","旅行","美食","音乐",
            "萌宠","游戏","美女","动漫","生活","猎奇"}},
        };
    }
}
