/*
 * Describes the JSON shapes exchanged with a server and supplies the string helpers used around
 * them. Most response classes share one envelope of Code, Msg, Data and OData, where Data holds
 * the typed payload. AddAuthorMonitoring uses RData and Paras instead, and UrlsDownData uses
 * lowercase code, guid, ctime and data. In the Comm namespace, JsonHelper turns text into these
 * classes and back, DES and EncryptHelp turn strings into hex or Base64 ciphertext, and
 * EncryptHelp also converts Base64 with or without padding. The only static state is the two fixed
 * key strings. Each encrypt method must be paired with its own decrypt method and the same key.
 */
using Comm;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Web;
using log4net;
using Newtonsoft.Json;

public class ClassHander
{
    public ClassHander()
    {
    }
}
/// <summary>
/// Pairs a DataGridViewRow with a URL string; nothing in this file sets or reads either property.
/// </summary>
public class WaitGridViewRow
{
    public DataGridViewRow row
    { get; set; }
    public string url
    { get; set; }
}

/// <summary>
/// Code is int? so a response without a Code field deserializes to null rather than 0; with default
/// Json.NET settings, keys match these names regardless of case and unknown keys are ignored.
/// </summary>
public class UserInfoData
{
    public int? Code
    { get; set; }
    public string Msg
    { get; set; }
    public UserInfo Data
    { get; set; }
    public string OData
    { get; set; }

}

/// <summary>
/// AVIPEndTime is kept as the raw string from the JSON and is never parsed here; the nullable flags
/// and counters stay null when the server omits them.
/// </summary>
public class UserInfo
{
    public string AMobile
    { get; set; }
    public string ANickName
    { get; set; }
    public string AImg
    { get; set; }
    public string AVIPEndTime
    { get; set; }
    public bool? isVip
    { get; set; }
    public bool? isYearVip
    { get; set; }
    public int? leftDay
    { get; set; }
    public int? leftHour
    { get; set; }
    public int? DevicesNum
    { get; set; }
    public string SpreadURL
    { get; set; }

}
public class UpLoadData
{
    public int? Code
    { get; set; }
    public string Msg
    { get; set; }
    public UpLoad Data
    { get; set; }
    public string OData
    { get; set; }

}
/// <summary>
/// DownloadURL is a list, so a missing field leaves it null rather than empty, and callers must
/// check before indexing.
/// </summary>
public class UpLoad
{
    public string AppName
    { get; set; }
    public string Version
    { get; set; }
    public string CreateTime
    { get; set; }
    public List<string> DownloadURL
    { get; set; }
    public string DMessage
    { get; set; }
    public Advertising advertising
    { get; set; }
}
public class Advertising
{
    public string title
    { get; set; }

    public string image
    { get; set; }

    public string tourl
    { get; set; }
}

public class CalnoLinLoginData
{
    public int? Code
    { get; set; }
    public string Msg
    { get; set; }
    public LoginData Data
    { get; set; }
    public string OData
    { get; set; }

}
public class LoginData
{
    public string url
    { get; set; }
}

public class CalnoLinPlatFormData
{
    public int? Code
    { get; set; }
    public string Msg
    { get; set; }
    public List<PlatForm> Data
    { get; set; }
    public string OData
    { get; set; }
}
public class PlatForm
{
    public int? PID
    { get; set; }
    public string PlateName
    { get; set; }
    public int? State
    { get; set; }
}

/// <summary>
/// Same role as CalnoLinPlatFormData but with a different element type, whose fields are lowercase
/// and add disindex and des.
/// </summary>
public class CalnoLinPlatFormData_SPXZ
{
    public int? Code
    { get; set; }
    public string Msg
    { get; set; }
    public List<PlatForm_SPXZ> Data
    { get; set; }
    public string OData
    { get; set; }

}
public class PlatForm_SPXZ
{
    public int? pid
    { get; set; }
    public string platename
    { get; set; }
    public int? disindex
    { get; set; }
    public int? state
    { get; set; }
    public string des
    { get; set; }
}

public class CalnoLinFieldData
{
    public int? Code
    { get; set; }
    public string Msg
    { get; set; }
    public List<Field> Data
    { get; set; }
    public string OData
    { get; set; }
}
public class Field
{
    public int? acsid
    { get; set; }
    public int? acid
    { get; set; }
    public int? apid
    { get; set; }
    public string acname
    { get; set; }
    public string acdes
    { get; set; }
    public int? acstate
    { get; set; }
    public int? acdisindex
    { get; set; }
    public int? acparentid
    { get; set; }
    public int? acplatechildrenid
    { get; set; }
    public int? follownum
    { get; set; }
    public int? problemnum
    { get; set; }
}
public class CalnoLinFieldDataVideo
{
    public int? Code
    { get; set; }
    public string Msg
    { get; set; }
    public List<FieldVideo> Data
    { get; set; }
    public string OData
    { get; set; }
}
public class FieldVideo
{
    public int? ARID
    { get; set; }
    public string ARName
    { get; set; }
    public string ARDes
    { get; set; }
    public int? ARState
    { get; set; }
    public int? ARDisIndex
    { get; set; }
}
/// <summary>
/// Same three properties as Where; Symbol is a plain int, so an absent value deserializes to 0.
/// </summary>
public class HotContentWhere
{
    public string Name { get; set; }

    public int Symbol { get; set; }

    public string Value { get; set; }
}

/// <summary>
/// Paging request shape; OrderBy and Where stay null unless assigned, and JsonHelper.ObjToJson
/// writes them as JSON null because it uses default settings.
/// </summary>
public class PageSetModel
{
    public int PageIndex { get; set; }

    public int PageSize { get; set; }

    public List<OrderBy> OrderBy { get; set; }

    public List<Where> Where { get; set; }
    public int SKT
    { get; set; }
}
public class OrderBy
{
    public string Name { get; set; }

    public int OrderByType { get; set; }
}
public class Where
{
    public string Name { get; set; }

    public int Symbol { get; set; }

    public string Value { get; set; }
}

/// <summary>
/// Unlike most envelopes here, Code is a non-nullable int, so a response missing Code reads as 0
/// instead of null.
/// </summary>
public class CalnoLinNewsData
{
    public int Code
    { get; set; }
    public string Msg
    { get; set; }
    public CalnoLinNews Data
    { get; set; }
    public string OData
    { get; set; }

}
public class CalnoLinNews
{
    public int? PageIndex
    { get; set; }
    public int? PageSize
    { get; set; }
    public int? PageCount
    { get; set; }
    public int? DataCount
    { get; set; }
    public List<New> List
    { get; set; }

}
/// <summary>
/// Field names are lowercase with an hmct prefix and differ from New_XSPXZ, which carries the same
/// kind of item under uppercase names plus extra status and count fields.
/// </summary>
public class New
{
    public string hmctid
    { get; set; }
    public int? apid
    { get; set; }
    public int? acid
    { get; set; }
    public string hmcttitle
    { get; set; }
    public int? hmcttype
    { get; set; }
    public string hmctdate
    { get; set; }
    public int? hmctamout
    { get; set; }
    public int? hmctcommentnum
    { get; set; }
    public string hmctsource
    { get; set; }
    public string hmcturl
    { get; set; }
    public string hmctimg
    { get; set; }
    public int? hmctoriginal
    { get; set; }
    public string hmctshoparticle
    { get; set; }
    public int? UACID
    { get; set; }
    public List<string> tags
    { get; set; }
    public string platform
    { get; set; }
}

public class CalnoLinNewsData_XSPXZ
{
    public int Code
    { get; set; }
    public string Msg
    { get; set; }
    public CalnoLinNews_XSPXZ Data
    { get; set; }
    public string OData
    { get; set; }

}
public class CalnoLinNews_XSPXZ
{
    public int? PageIndex
    { get; set; }
    public int? PageSize
    { get; set; }
    public int? PageCount
    { get; set; }
    public int? DataCount
    { get; set; }
    public List<New_XSPXZ> List
    { get; set; }

}
public class New_XSPXZ
{
    public string HMCTID
    { get; set; }
    public string HMCTTitle
    { get; set; }
    public string HMCTImage
    { get; set; }
    public int? HMCTType
    { get; set; }
    public string HMCTDate
    { get; set; }
    public int? HMCTAmout
    { get; set; }
    public int? HMCTCommentNum
    { get; set; }
    public int? HMCID
    { get; set; }
    public string HMCTSource
    { get; set; }
    public string HMCTURL
    { get; set; }
    public string HMCTJoinTime
    { get; set; }
    public string HMCTUpdateTime
    { get; set; }
    public int? HMCTStatus
    { get; set; }
    public string HMCTDes
    { get; set; }
    public string HMUP
    { get; set; }
    public int? HMClickNum
    { get; set; }
    public int? HMLike
    { get; set; }
    public int? HMCTAuthor
    { get; set; }
    public int? HMCTOriginal
    { get; set; }
    public int? HMCTDuration
    { get; set; }
    public int? ARPlateID
    { get; set; }
}

/// <summary>
/// Data is a plain string here, not an object, so any structure inside it needs a second parse by
/// the caller.
/// </summary>
public class UrlsData
{
    public int Code
    { get; set; }

    public string Msg
    { get; set; }

    public string Data
    { get; set; }

    public string OData
    { get; set; }
}
/// <summary>
/// The lowercase code is a non-nullable int, so an absent code becomes 0.
/// </summary>
public class UrlsDownData
{

    public int code { get; set; }
    public string guid { get; set; }
    public string ctime { get; set; }


    public List<UrlsDown> data { get; set; }
}
/// <summary>
/// Id is long? because the monitoring identifier may be missing from a returned item.
/// </summary>
public class UrlsDown
{
    /// <summary>
    /// 监控ID  唯一标识
    /// </summary>
    public long? Id { get; set; }

    /// <summary>
    /// 视频标题
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 原文地址
    /// </summary>
    public string OUrl { get; set; }

    /// <summary>
    /// 视频地址
    /// </summary>
    public string Url { get; set; }

    /// <summary>
    /// 视频图片地址
    /// </summary>
    public string Image { get; set; }

    /// <summary>
    /// 所属平台
    /// </summary>
    public string Plate { get; set; }
}

public class RetryUrlsDownData
{
    public List<UrlsDown> data { get; set; }
}

/// <summary>
/// Uses RData and Paras instead of the Data and OData names of the other envelopes, so it cannot
/// share their deserialization type.
/// </summary>
public class AddAuthorMonitoring
{
    public int Code { get; set; }
    public string Msg { get; set; }
    public AddAuthorMonitoringData RData { get; set; }
    public string Paras { get; set; }
}
public class AddAuthorMonitoringData
{
    public int CID { get; set; }
    public string AUID { get; set; }
    public int APID { get; set; }
}


namespace Comm
{
    /// <summary>
    /// Symmetric DES helpers whose ciphertext is uppercase hex; EncryptDES output decrypts only
    /// through DecryptDES with the same key string.
    /// </summary>
    public class DES
    {
        /// <summary>
        /// Default key used by the single-argument overloads; changing it makes earlier ciphertext
        /// from those overloads undecryptable.
        /// </summary>
        private static string _sKey = "<DES_KEY>";

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="pToEncrypt">加密的字符串</param>
        /// <returns>加密后的字符串</returns>
        public static string EncryptDES(string pToEncrypt, string sKey)
        {
            // The key is the first eight characters of the uppercase MD5 hex digest of sKey, taken
            // as ASCII bytes, which gives exactly the 8 bytes DES needs; the provider's defaults
            // (CBC, PKCS7 padding) apply. Text goes in through Encoding.Default, the machine's
            // ANSI code page, so non-ASCII text must be decrypted on a machine with the same code
            // page.
            System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
            //把字符串放到byte数组中
            byte[] inputByteArray = System.Text.Encoding.Default.GetBytes(pToEncrypt);//get bytes with default code using 
                                                                                      //建立加密对象的密钥和偏移量
                                                                                      //使得输入密码必须输入英文文本
            des.Key = System.Text.Encoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            // The IV repeats the key derivation, so key and IV are the same eight bytes;
            // DecryptDES must derive both the same way or decryption fails.
            des.IV = System.Text.Encoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block; without it the final block would be
            // missing from ms and decryption would fail.
            cs.FlushFinalBlock();
            System.Text.StringBuilder ret = new System.Text.StringBuilder();
            // Output is padded to a multiple of 8 bytes, two hex characters per byte: 5 input
            // bytes give 8 ciphertext bytes and 16 characters, while 8 input bytes give a full
            // extra padding block, so 16 bytes and 32 characters.
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }
        public static string EncryptDES(string pToEncrypt)
        {
            return EncryptDES(pToEncrypt, _sKey);
        }
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="pToDecrypt">解密的字符串</param>
        /// <returns>解密后的字符串</returns>
        public static string DecryptDES(string pToDecrypt, string sKey)
        {
            System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
            // Parses the hex back into bytes two characters at a time, so "0A1F" becomes bytes 10
            // and 31. An odd trailing character is ignored by the integer division, and a non-hex
            // pair throws FormatException, which is not caught here.
            byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
            for (int x = 0; x < pToDecrypt.Length / 2; x++)
            {
                int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }
            des.Key = System.Text.Encoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            des.IV = System.Text.Encoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // With a wrong key the padding check at FlushFinalBlock typically fails with a
            // CryptographicException, which propagates to the caller.
            System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            // Decodes with Encoding.Default to mirror the encoding used in EncryptDES.
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }
        public static string DecryptDES(string pToDecrypt)
        {
            return DecryptDES(pToDecrypt, _sKey);
        }
    }
    #region 

    /// <summary>
    /// 加密算法类
    /// </summary>
    public static class EncryptHelp
    {

        /// <summary>
        /// Fixed key for BaseEncrypt and BaseDecrypt only; changing it makes earlier BaseEncrypt
        /// output undecryptable.
        /// </summary>
        const string sKey = "<BASE_DES_KEY>";

        /// <summary>
        /// 生产RSA公钥和私钥
        /// 公钥发给客户端  私钥保存服务器
        /// </summary>
        /// <param name="publicKey"></param>
        /// <param name="privateKey"></param>
        public static void RSAProductionKey(out string publicKey, out string privateKey)
        {
            // A new key pair is created on each call with the provider's default key size, which
            // is 1024 bits in .NET Framework. The XML with false carries only modulus and exponent
            // for encrypting, while true adds the private parameters needed by RSADecrypt. The
            // provider is disposed afterwards, so the keys exist only in these strings.
            using (System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider())
            {
                publicKey = rsa.ToXmlString(false);

                privateKey = rsa.ToXmlString(true);
            }
        }

        /// <summary>
        /// RSA加密
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string RSAEncrypt(string Key, string content)
        {
            // Splits the UTF-8 bytes into chunks because PKCS#1 v1.5 padding (fOAEP false) uses 11
            // bytes of each RSA block. With a 1024-bit key each chunk is 117 bytes and each yields
            // 128 ciphertext bytes. For example, 300 bytes become chunks of 117, 117 and 66,
            // giving 384 bytes and 512 Base64 characters. Empty content gives an empty string.
            using (System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider())
            {
                byte[] buffer = Encoding.UTF8.GetBytes(content);
                rsa.FromXmlString(Key);
                int bufferSize = (rsa.KeySize / 8) - 11;
                byte[] block = new byte[bufferSize];
                using (MemoryStream msInput = new MemoryStream(buffer))
                {
                    using (MemoryStream msOutput = new MemoryStream())
                    {
                        while (true)
                        {
                            int readSize = msInput.Read(block, 0, bufferSize);
                            if (readSize <= 0)
                            {
                                break;
                            }
                            // Encrypt takes a whole array, so the last, shorter read is copied
                            // into an array of exactly readSize bytes.
                            byte[] chunk = new byte[readSize];
                            Array.Copy(block, 0, chunk, 0, readSize);
                            byte[] encrypted = rsa.Encrypt(chunk, false);
                            msOutput.Write(encrypted, 0, encrypted.Length);
                        }
                        return Convert.ToBase64String(msOutput.ToArray());
                    }
                }


            }
        }
        /// <summary>
        /// RSA解密
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string RSADecrypt(string Key, string content)
        {
            // Needs the private-key XML. It reads KeySize/8 bytes at a time because each block
            // from RSAEncrypt is exactly that long; input whose length is not a multiple of that
            // leaves a short last chunk, and Decrypt throws on it.
            using (System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider())
            {
                byte[] buffer = Convert.FromBase64String(content);
                rsa.FromXmlString(Key);
                int bufferSize = (rsa.KeySize / 8);
                byte[] block = new byte[bufferSize];
                using (MemoryStream msInput = new MemoryStream(buffer))
                {
                    using (MemoryStream msOutput = new MemoryStream())
                    {
                        while (true)
                        {
                            int readSize = msInput.Read(block, 0, bufferSize);
                            if (readSize <= 0)
                            {
                                break;
                            }
                            byte[] chunk = new byte[readSize];
                            Array.Copy(block, 0, chunk, 0, readSize);
                            byte[] decrypted = rsa.Decrypt(chunk, false);
                            msOutput.Write(decrypted, 0, decrypted.Length);
                        }
                        // Decoding happens once after all chunks are joined, because a chunk
                        // boundary can fall inside a multi-byte UTF-8 character.
                        return Encoding.UTF8.GetString(msOutput.ToArray());
                    }
                }
            }
        }


        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string BaseEncrypt(string data)
        {
            // Same DES scheme as DES.EncryptDES but with its own key. The text is encoded as UTF-8
            // and the hex is lowercase, so for non-ASCII text the two helpers do not produce
            // interchangeable ciphertext.
            System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
            //把字符串放到byte数组中
            byte[] inputByteArray = Encoding.UTF8.GetBytes(data);//get bytes with default code using 
                                                                 //建立加密对象的密钥和偏移量
                                                                 //使得输入密码必须输入英文文本
            des.Key = Encoding.UTF8.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            des.IV = Encoding.UTF8.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:x2}", b);
            }
            return ret.ToString();
        }

        /// <summary>
        /// Des解密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string BaseDecrypt(string data)
        {
            // Every failure returns "": bad hex, a wrong key, padding errors, and null input
            // (caught as a NullReferenceException). An empty result therefore means either empty
            // plaintext or a failed decryption. Convert.ToInt32 with base 16 accepts both letter
            // cases, so uppercase hex also parses.
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                int len = data.Length / 2;
                byte[] inputByteArray = new byte[len];
                int x, i;
                for (x = 0; x < len; x++)
                {
                    i = Convert.ToInt32(data.Substring(x * 2, 2), 16);
                    inputByteArray[x] = (byte)i;
                }
                des.Key = Encoding.UTF8.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));//建立加密对象的密钥和偏移量，此值重要，不能修改
                des.IV = Encoding.UTF8.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// Base64解码
        /// </summary>
        /// <param name="base64"></param>
        /// <returns></returns>
        public static string Base64ToString(string base64)
        {
            // Throws FormatException when the length is not a multiple of four or the text has
            // non-Base64 characters; GetBase64ToStr_jx relies on that exception to retry.
            byte[] outputb = Convert.FromBase64String(base64);
            return Encoding.UTF8.GetString(outputb);
        }

        /// <summary>
        /// Base64编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string StringToBase64(string str)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            return Convert.ToBase64String(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Base64编码 截取最后"=" 剥离Java不兼容
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetBase64_jx(string str)
        {
            // Encodes, then drops every trailing '='. For example, "ab" gives "YWI=" and then
            // "YWI", and "a" gives "YQ==" and then "YQ"; empty input stays empty because of the
            // length check.
            string base64 = StringToBase64(str);
            while (base64.Length > 0 && base64[base64.Length - 1] == '=')
            {
                base64 = base64.Remove(base64.Length - 1, 1);
            }
            return base64;
        }

        /// <summary>
        /// base64 str 兼容Java客户端解密
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetBase64ToStr_jx(string str)
        {
            // Restores stripped padding by trial: on each FormatException it appends one '=' and
            // tries again. Input is thus tried with 0, 1, 2 and 3 added characters, and after the
            // fourth failure it returns null. For example, "YQ" fails, "YQ=" fails, and "YQ=="
            // decodes to "a". Text with non-Base64 characters never succeeds and yields null.
            string result = null;
            int count = 0;
            while (true)
            {
                try
                {
                    result = EncryptHelp.Base64ToString(str);
                }
                catch
                {
                    str += "=";
                    count++;
                    if (count > 3)
                    {
                        break;
                    }
                    continue;
                }
                break;
            }
            return result;
        }
    }



    #endregion

    #region JSON序列化和反序列化帮助类
    /// <summary>
    /// JSON序列化和反序列化帮助类
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 从一个Json串生成对象信息
        /// </summary>
        /// <param name="json">string</param>
        /// <returns></returns>
        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            // Any exception, including malformed JSON and null input, returns null, and the JSON
            // literal null also yields null, so callers must check the result. The class
            // constraint on T is what allows both the as cast and the null return.
            try
            {
                JsonSerializer serializer = new JsonSerializer();
                StringReader sr = new StringReader(json);
                return serializer.Deserialize(new JsonTextReader(sr), typeof(T)) as T;
            }
            catch
            {
                return null;
            }
        }

        /// <summary> 
        /// Json序列化 
        /// </summary>   
        public static string ObjToJson(object o)
        {
            // Uses default settings, so property names are written exactly as declared and null
            // properties appear as JSON null.
            return JsonConvert.SerializeObject(o);
        }

    }
    #endregion
}
