/*
 * Library exception carrying a Code that classifies the failure, such as file IO, timeout, md5
 * mismatch or parse error. ToString gives the runtime type name, the code and the message on one
 * line without a stack trace, e.g. "EzfulAssetBundle.Exception [code:Md5Hash] message".
 */
using System;
using System.Security.Cryptography;
using UnityEngine;


namespace EzfulAssetBundle
{

/// <summary>例外.</summary>
public class Exception : System.Exception
{
    //! 例外コードの定義
    public enum Code
    {
        Unknown,    //!< 不明など
        FileIO,     //!< ファイルIO関連
        FileEOF,    //!< ファイルの終端を超えた場合
        Timeout,    //!< タイムアウトなど
        Md5Hash,    //!< Md5ハッシュが一致しない場合
        Parse,      //!< JSONのパースに失敗した場合
    }

    //! コード
    public Exception.Code code;

    //! コンストラクタ.
    public Exception(string msg, Exception.Code code) : base(msg)
    {
        this.code = code;
    }

    //! 文字列化.
    public override string ToString()
    {
        // GetType returns the runtime type, so subclasses print their own name here.
        string str = GetType().ToString();
        str += " [code:" + code + "]";
        str += " " + Message;
        return str;
    }
}

}   // namespace EzfulAssetBundle
