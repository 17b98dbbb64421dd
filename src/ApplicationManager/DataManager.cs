/*
 * Turns JSON parsed with LitJson into plain data holders for hot-fix versions, WeChat user info,
 * courses, past courses, banners, course modules, home page flags, fixed-schedule bookings,
 * purchase packages and other players. Each type does its parsing in a constructor that takes a
 * JsonData. Most constructors index keys directly and convert them with int.Parse, so a missing
 * key or a non-numeric value ends parsing with an exception; a few fields are tested first and
 * given defaults. FixedCourseReservation also rebuilds its booking rule string from its
 * dictionary. OtherPlayerData fetches its avatar through the shared cache or an HTTP download.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using Core;
using Tool;
using System;

namespace ApplicationManager
{
    public partial class DataManager
    {
        /// <summary>
        /// Holds one hot-fix record. When their keys are absent, rid falls back to 0, version to
        /// "1.0" and the URL to empty; only the Android URL key is read.
        /// </summary>
        public struct HotFixVersion
        {
            /// <summary>
            /// Parsed as an integer when present; a non-numeric value throws.
            /// </summary>
            public int rid;
            string version;
            string url;

            public HotFixVersion(LitJson.JsonData data)
            {
                url = string.Empty;
                Debug.Log(data.ToJson().ToString());
                // Presence is tested by searching the serialized JSON text for the key name rather
                // than by a key lookup, so the name appearing anywhere in that text counts.
                if (data.ToJson().Contains("rid"))
                {
                    rid = int.Parse(data["rid"].ToString());
                }
                else
                    rid = 0;
                if (data.ToJson().Contains("version"))
                {
                    version = data["version"].ToString();
                }
                else
                    version = "1.0";
                if (data.ToJson().Contains("android_url"))
                {
                    url = data["android_url"].ToString();
                }
            }

            public string GetVersion()
            {
                return version;
            }

            public string GetUrl()
            {
                return url;
            }
        }

        /// <summary>
        /// 用户信息
        /// </summary>
        public class WechatUserInfo
        {
            /// <summary>
            /// Keeps the raw JSON string the object was built from.
            /// </summary>
            public string dataRes { get; set; }

            public string unionid { get; set; }

            public string language { get; set; }

            public string userTags { get; set; }

            public string openid { get; set; }

            public string nickname { get; set; }

            public int sex { get; set; }

            public string province { get; set; }

            public string city { get; set; }

            public string country { get; set; }

            public string headimgurl { get; set; }

            public string[] privilege { get; set; }

            /// <summary>
            /// 由微信用户信息的 JSON 生成，缺少的字段留空
            /// </summary>
            public WechatUserInfo(string json)
            {
                dataRes = json;
                var data = LitJson.JsonMapper.ToObject(json);
                // Returns null for a key that is absent or holds JSON null, so any string field
                // below may be null.
                Func<string, string> get = key => data.ContainsKey(key) && data[key] != null ? data[key].ToString() : null;
                unionid = get("unionid");
                language = get("language");
                userTags = get("userTags");
                openid = get("openid");
                nickname = get("nickname");
                // An absent sex becomes 0 through the "0" fallback; a non-numeric value throws.
                sex = int.Parse(get("sex") ?? "0");
                province = get("province");
                city = get("city");
                country = get("country");
                headimgurl = get("headimgurl");
                var list = new List<string>();
                // privilege is an empty array, never null, when the key is absent, null or not an
                // array.
                if (data.ContainsKey("privilege") && data["privilege"] != null && data["privilege"].IsArray)
                {
                    for (int i = 0; i < data["privilege"].Count; i++)
                    {
                        list.Add(data["privilege"][i].ToString());
                    }
                }
                privilege = list.ToArray();
            }
        }

        /// <summary>
        /// 课程数据
        /// </summary>
        public class CourseDatas
        {
            /// <summary>
            /// Count and ShowCount are copied as given; dataList's length comes from class_list
            /// itself and can differ from them.
            /// </summary>
            public int Count;
            public int ShowCount;
            public List<CourseData> dataList;

            public CourseDatas(LitJson.JsonData json)
            {
                // class_count, show_count and class_list are required, and the two counts must be
                // numeric.
                Count = int.Parse(json["class_count"].ToString());
                ShowCount = int.Parse(json["show_count"].ToString());
                dataList = new List<CourseData>();
                for (int i = 0; i < json["class_list"].Count; i++)
                {
                    dataList.Add(new CourseData(json["class_list"][i]));
                }
                Debug.Log("LoadFInish");
            }

            /// <summary>
            /// 单条课程数据
            /// </summary>
            public class CourseData
            {
                public int ProductID;
                public string ProductName;
                public string PictureUrl;
                public string PictureUrl_HD;
                public int BookType;
                public int CourseId;
                public string StartTime;
                public string EndTime;
                public bool IsFixed;
                public string PurchaseUrl;
                public string StartDate;
                public string EndDate;

                public CourseData(LitJson.JsonData json)
                {
                    Debug.Log(json.ToJson());
                    // This substring test only logs; parsing continues, and every required key
                    // below must still be present.
                    if (json.ToJson().Contains("null"))
                    {
                        Debug.LogError("course data is null");
                    }


                    ProductID = int.Parse(json["product_id"].ToString());
                    ProductName = json["product_name"].ToString();
                    PictureUrl = json["big_picurl"].ToString();
                    PictureUrl_HD = json["big_hd_picurl"].ToString();
                    BookType = int.Parse(json["book_type"].ToString());
                    CourseId = int.Parse(json["class_id"].ToString());
                    StartTime = json["class_start"].ToString();
                    EndTime = json["class_end"].ToString();
                    // Any nonzero class_fix counts as fixed; 0 is the only value read as false.
                    IsFixed = int.Parse(json["class_fix"].ToString()) == 0 ? false : true;
                    // buy_url is optional: when it is absent or null the URL is an empty string.
                    if (json.ToJson().Contains("buy_url") && json["buy_url"] != null)
                    {
                        PurchaseUrl = json["buy_url"].ToString();
                    }
                    else
                        PurchaseUrl = string.Empty;

                    StartDate = json["class_start_date"].ToString();
                    EndDate = json["class_end_date"].ToString();
                }

                /// <summary>
                /// Leaves every field at its default, for callers that fill the object themselves.
                /// </summary>
                public CourseData()
                {
                }

            }
        }




        /// <summary>
        /// 过往课程
        /// </summary>
        public class PastCourseDatas
        {
            /// <summary>
            /// One past lesson; WebUrl is built from the shared record URL prefix and the lesson
            /// id.
            /// </summary>
            public struct PastCourseData
            {
                public int Id;
                public string PictureUrl;
                public string WebUrl;

                public PastCourseData(LitJson.JsonData json, string urlHead)
                {
                    Id = int.Parse(json["id"].ToString());

                    PictureUrl = json["small_picurl"].ToString();
                    // With urlHead "H" and Id 42 this gives "H/42"; a null urlHead formats as
                    // empty, giving "/42".
                    WebUrl = string.Format("{0}/{1}", urlHead, Id);
                }

                /// <summary>
                /// Ignores its argument and yields an empty entry with Id 0.
                /// </summary>
                public PastCourseData(object o)
                {
                    Id = 0;
                    PictureUrl = string.Empty;
                    WebUrl = string.Empty;
                }
            }

            public int Count;
            /// <summary>
            /// Shared prefix for every entry's WebUrl, taken from record_url.
            /// </summary>
            public string PictureUrlHead;
            public List<PastCourseData> dataList;

            /// <summary>
            /// When past_count is 0 or less, dataList and PictureUrlHead stay null. Otherwise
            /// exactly past_count entries are read by index, so class_past must hold at least that
            /// many.
            /// </summary>
            public PastCourseDatas(LitJson.JsonData json)
            {
                Debug.Log(json.ToJson());
                Count = int.Parse(json["past_count"].ToString());
                if (Count > 0)
                {
                    // record_url is optional; without it every WebUrl starts with "/".
                    if (json["record_url"] != null)
                    {
                        PictureUrlHead = json["record_url"].ToString();
                    }

                    dataList = new List<PastCourseData>();
                    for (int i = 0; i < Count; i++)
                    {
                        dataList.Add(new PastCourseData(json["class_past"][i], PictureUrlHead));
                    }
                }
            }

            public PastCourseDatas()
            {
            }
        }

        /// <summary>
        /// 课程Banner
        /// </summary>
        public class CourseBanner
        {
            /// <summary>
            /// The server-reported banner_count, which also sets how many entries are read.
            /// </summary>
            public int Count;
            public List<BannerData> dataList;
            public CourseBanner(LitJson.JsonData json)
            {
                // banner_list must hold at least banner_count entries, because the loop indexes by
                // the count rather than by the list length.
                Count = int.Parse(json["banner_count"].ToString());
                dataList = new List<BannerData>();
                for (int i = 0; i < Count; i++)
                {
                    dataList.Add(new BannerData(json["banner_list"][i]));
                }
            }

            public CourseBanner()
            {
            }


            public class BannerData
            {
                public int Id;
                public string PictureUrl;
                /// <summary>
                /// 0打开本地界面  1打开网页
                /// </summary>
                public int type;
                public string webUrl;
                public string UIFormKey;
                /// <summary>
                /// Kept unparsed as raw JsonData.
                /// </summary>
                public LitJson.JsonData Params;

                public BannerData(LitJson.JsonData json)
                {
                    Id = int.Parse(json["id"].ToString());
                    PictureUrl = json["pic_url"].ToString();
                    type = int.Parse(json["is_web"].ToString());
                    webUrl = json["web_url"].ToString();
                    UIFormKey = json["app_key"].ToString();
                    Params = json["app_params"];
                }

                public BannerData()
                {
                }
            }
        }
        /// <summary>
        /// 课程模块
        /// </summary>
        public class CourseModule
        {

            public int id;
            public int product_id;
            public string comment;
            public int step;
            public string step_key;
            public int type;
            public int duration;
            public int minute;
            public int seconds;
            public string video_url;
            /// <summary>
            /// The per-platform resource URLs are private; only the Android one is exposed, through
            /// ResUrl.
            /// </summary>
            string res_ios_url;
            string res_android_url;
            string res_iPad_url;
            string res_androidPad_url;
            string res_pc_url;
            string res_mac_url;
            public int status;
            /// <summary>
            /// create_time and update_time are parsed as integers here, while other types keep them
            /// as strings.
            /// </summary>
            public int create_time;
            public int update_time;

            public CourseModule(LitJson.JsonData jsonData)
            {
                id = int.Parse(jsonData["id"].ToString());
                product_id = int.Parse(jsonData["product_id"].ToString());
                step = int.Parse(jsonData["step"].ToString());
                type = int.Parse(jsonData["type"].ToString());
                duration = int.Parse(jsonData["duration"].ToString());
                minute = int.Parse(jsonData["minute"].ToString());
                seconds = int.Parse(jsonData["seconds"].ToString());
                status = int.Parse(jsonData["status"].ToString());
                create_time = int.Parse(jsonData["create_time"].ToString());
                update_time = int.Parse(jsonData["update_time"].ToString());
                comment = jsonData["comment"].ToString();
                step_key = jsonData["step_key"].ToString();
                video_url = jsonData["video_url"].ToString();
                res_ios_url = jsonData["res_ios_url"].ToString();
                res_android_url = jsonData["res_android_url"].ToString();
                res_iPad_url = jsonData["res_iPad_url"].ToString();
                res_androidPad_url = jsonData["res_androidPad_url"].ToString();
                res_pc_url = jsonData["res_pc_url"].ToString();
                res_mac_url = jsonData["res_mac_url"].ToString();
            }

            public CourseModule()
            {
            }

            /// <summary>
            /// Returns the Android URL whatever the running platform.
            /// </summary>
            public string ResUrl
            {
                get
                {
                    return res_android_url;
                }
            }

            /// <summary>
            /// Builds arguments by module type: type 0 gives {video_url, resource URL}, and any
            /// other type gives {resource URL}. An empty resource URL is passed as null.
            /// </summary>
            public object[] ParamArray
            {
                get
                {
                    if (type == 0)
                    {
                        return new object[]
                        {
                            video_url,
                            string.IsNullOrEmpty(ResUrl)? null: ResUrl,
                        };
                    }
                    else
                    {
                        return new object[]
                        {
                            string.IsNullOrEmpty(ResUrl)? null: ResUrl,
                        };
                    }
                }
            }
        }



        /// <summary>
        /// 首页数据
        /// </summary>
        public class HomeInfoData
        {
            public bool ShowFixCourseNote;
            public bool HasResFixCours;
            public string NoteMsg;
            public bool ShowGiftIcon;
            public string GiftType;
            /// <summary>
            /// popCount and popType are required and must be integers.
            /// </summary>
            public int PopWindowTimes;
            public int PopWindowType;
            public string PopUrl;

            public HomeInfoData(LitJson.JsonData json)
            {
                Debug.Log(json.ToJson());
                // A flag is true only for the exact string "1"; any other value reads as false.
                ShowFixCourseNote = json["showNote"].ToString() == "1" ? true : false;
                // is_fix, fixNote and popUrl are optional and default to false or empty; showNote,
                // isShow, showType, popCount and popType are required.
                if (json.ToJson().Contains("is_fix"))
                {
                    HasResFixCours = json["is_fix"].ToString() == "1" ? true : false;
                }
                else
                {
                    HasResFixCours = false;
                }
                if (json.ToJson().Contains("fixNote") && json["fixNote"] != null)
                {
                    NoteMsg = json["fixNote"].ToString();
                }
                else
                    NoteMsg = string.Empty;
                ShowGiftIcon = json["isShow"].ToString() == "1" ? true : false;
                GiftType = json["showType"].ToString();
                PopWindowTimes = int.Parse(json["popCount"].ToString());
                PopWindowType = int.Parse(json["popType"].ToString());
                if (json.ToJson().Contains("popUrl") && json["popUrl"] != null)
                {
                    PopUrl = json["popUrl"].ToString();
                }
                else
                    PopUrl = string.Empty;
            }

            public HomeInfoData()
            {
            }
        }

        /// <summary> /// 固定课表预约数据 /// </summary> 
        public struct FixedCourseReservation
        {
            // 需要预约的数量   
            public int count;
            // 开始时间 
            public DateTime startTime;
            /// <summary>
            /// Maps a weekday index to its list of time strings. Struct copies share this one
            /// dictionary, so Clear on any copy empties it for all of them.
            /// </summary>
            public Dictionary<int, List<string>> ReservationDic;
            public FixedCourseReservation(int num, DateTime dateTime, Dictionary<int, List<string>> reservationDic)
            {
                count = num;
                startTime = dateTime;
                ReservationDic = reservationDic;
            }

            /// <summary>
            /// Parses book_start as year, month and day separated by '-'. book_rule is read as
            /// comma-separated entries of the form "W|t1|t2", where GetIndexOfWeekString turns W
            /// into an index and the remaining parts become that day's times. count starts at 0.
            /// </summary>
            public FixedCourseReservation(LitJson.JsonData json)
            {
                string rule = json["book_rule"].ToString();
                string start = json["book_start"].ToString();
                string[] dateString = start.Split('-'); startTime = new DateTime(int.Parse(dateString[0]), int.Parse(dateString[1]), int.Parse(dateString[2]));
                count = 0;
                // 初始化预约配置字典 
                ReservationDic = new Dictionary<int, List<string>>();
                string[] weekRules = rule.Split(',');
                for (int i = 0; i < weekRules.Length; i++)
                {
                    string[] times = weekRules[i].Split('|');
                    int index = Tool.DateHelper.GetIndexOfWeekString(times[0]);
                    // Dictionary.Add throws on a repeated key, so each weekday may appear only
                    // once in book_rule.
                    ReservationDic.Add(index, new List<string>());
                    for (int j = 1; j < times.Length; j++)
                    {
                        ReservationDic[index].Add(times[j]);
                    }
                }
            }

            /// <summary>
            /// Rebuilds a rule string in the same format, walking indexes 0 to 6 in order so that
            /// days come out sorted. Days that are missing or have no times are left out. For {1:
            /// ["a b"], 3: ["c"]} it yields word(1) + "|ab," + word(3) + "|c", where word is
            /// GetWeekdayWord.
            /// </summary>
            public string GetRule()
            {
                StringBuilder sb = new StringBuilder(40);
                for (int day = 0; day < 7; day++)
                {
                    // 字典里有数据并且数据不为空 
                    if (ReservationDic.ContainsKey(day) && ReservationDic[day] != null && ReservationDic[day].Count > 0)
                    {
                        // 开始追加前拼接“，”号
                        if (sb.Length != 0) sb.Append(",");
                        // 拼接规则 多条规则的情况下,以逗号分隔 |100000|100000
                        sb.Append(Tool.DateHelper.GetWeekdayWord(day));
                        for (int i = 0; i < ReservationDic[day].Count; i++)
                        {
                            sb.AppendFormat("{0}{1}", "|", ReservationDic[day][i].Replace(" ", string.Empty));
                        }

                    }
                }
                Debug.Log("Get Rule =" + sb.ToString());
                // This final Replace also strips spaces from the weekday words, which the per-time
                // Replace does not reach.
                return sb.Replace(" ", string.Empty).ToString();
            }

            /// <summary>
            /// 清除数据
            /// </summary>
            public void Clear()
            {
                // startTime goes back to DateTime's default value, and the dictionary is emptied
                // in place rather than replaced.
                count = 0;
                startTime = new DateTime();
                if (ReservationDic != null)
                {
                    ReservationDic.Clear();
                }
            }
        }
        /// <summary>
        /// 课程购买套餐
        /// </summary>
        public struct CoursePurchasePackage
        {
            public int Id;
            public string Name;
            public string Brief;
            public string PicUrl;
            public int CoursePurchasedNum;
            public int GiftNum;
            public int CourseType;
            public int CourseMinute;
            public int CourseOriginPrice;
            public int CourseDiscountPrice;
            public int CourseSinglePrice;
            public string PurchaseUrl;
            public string ProductId;
            public int ProductCount;
            public bool IsRecommend;
            public string ItemID;
            public int Status;
            public string BindTime;
            public string CreateTime;
            public string UpdateTime;

            /// <summary>
            /// Every key is required. Prices, counts and the type are parsed as integers, while
            /// product_ids stays a string.
            /// </summary>
            public CoursePurchasePackage(LitJson.JsonData jsonData)
            {
                Id = int.Parse(jsonData["id"].ToString());
                Name = jsonData["name"].ToString();
                Brief = jsonData["descp"].ToString();
                PicUrl = jsonData["pic_url"].ToString();
                CoursePurchasedNum = int.Parse(jsonData["class_num"].ToString());
                GiftNum = int.Parse(jsonData["gift_num"].ToString());
                CourseType = int.Parse(jsonData["class_type"].ToString());
                CourseMinute = int.Parse(jsonData["class_minute"].ToString());
                CourseOriginPrice = int.Parse(jsonData["origin_fee"].ToString());
                CourseDiscountPrice = int.Parse(jsonData["new_fee"].ToString());
                CourseSinglePrice = int.Parse(jsonData["single_fee"].ToString());
                PurchaseUrl = jsonData["buy_url"].ToString();
                ProductId = jsonData["product_ids"].ToString();
                ProductCount = int.Parse(jsonData["product_count"].ToString());
                // Only "0" is false; any other value, including an empty string, is true.
                IsRecommend = jsonData["is_recommend"].ToString() == "0" ? false : true;
                ItemID = jsonData["yz_itemId"].ToString();
                Status = int.Parse(jsonData["status"].ToString());
                BindTime = jsonData["bind_time"].ToString();
                CreateTime = jsonData["create_time"].ToString();
                UpdateTime = jsonData["update_time"].ToString();
            }
        }

        public class OtherPlayerData
        {
            public int id;

            public int product_id;
            public string avatar_url;
            public string avatar_nick;
            // 答题总数
            public int answer_count;
            public int correct_count;
            public int status;
            public string create_time;
            public string update_time;

            Texture2D texture;
            public OtherPlayerData(LitJson.JsonData jsonData)
            {
                id = int.Parse(jsonData["id"].ToString());
                product_id = int.Parse(jsonData["product_id"].ToString());
                avatar_nick = jsonData["avatar_nick"].ToString();
                answer_count = int.Parse(jsonData["answer_count"].ToString());
                correct_count = int.Parse(jsonData["correct_count"].ToString());
                status = int.Parse(jsonData["status"].ToString());
                avatar_url = jsonData["avatar_url"].ToString();
                create_time = jsonData["create_time"].ToString();
                update_time = jsonData["update_time"].ToString();
                // The avatar is taken from CacheManager when it is already cached under its URL;
                // otherwise a download starts, and the texture is cached and stored when it
                // arrives.
                if (CacheManager.getSingleton().GetCache<Texture>(avatar_url) != null)
                {
                    texture = (Texture2D)CacheManager.getSingleton().GetCache<Texture>(avatar_url);
                }
                else
                {
                    // Until this callback runs, PlayerAvatar returns null.
                    HttpWrapper.getSingleton().DownloadTexture(avatar_url, (tex) =>
                   {
                       CacheManager.getSingleton().AddCache<Texture>(avatar_url, tex);
                       texture = tex;
                   });
                }
            }
            /// <summary>
            /// Leaves every field at its default, including a null avatar texture.
            /// </summary>
            public OtherPlayerData()
            {
            }

            /// <summary>
            /// Null until the cached or downloaded texture has been set.
            /// </summary>
            public Texture2D PlayerAvatar { get { return texture; } }


            void AcceptTex(Texture2D tex)
            {
                CacheManager.getSingleton().AddCache<Texture>(avatar_url, tex);
                texture = tex;
            }
        }
    }
}
