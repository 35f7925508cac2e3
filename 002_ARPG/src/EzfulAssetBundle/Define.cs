/*
 * Shared constants and enums for the bundle library: the list and env file names, and the
 * Platform, Language and EntryType codes. Data.SetType parses EntryType from member names, so
 * renaming a member changes which strings it accepts.
 */
using UnityEngine;


namespace EzfulAssetBundle
{
public class Define
{
    public const string ASSETBUNDLE_LIST_FILENAME   = "AssetBundleList";
    public const string ASSETBUNDLE_ENV_FILENAME    = "AssetBundleEnv.txt";

    //! プラットフォームの定義
    public enum Platform
    {
        /// <summary>
        /// None is -1, so All is 0 and the platforms count up from Windows at 1.
        /// </summary>
        None    = -1,
        All,
        Windows,
        OSX,
        Android,
        iOS,
        PSP2,
    }

    //! 言語の定義
    public enum Language
    {
        /// <summary>
        /// All is -1 and the real languages start at jp = 0.
        /// </summary>
        All = -1,
        jp  = 0,
        en,
        zh,
        fr,
        it,
        de,
        es,
        nl,
        ko,
        pt,
        ru,
    }

    //! Entryタイプの定義
    public enum EntryType
    {
        /// <summary>
        /// None is -1 and the rest count up from Asset = 0 to PackEnd = 9.
        /// </summary>
        None = -1,
        Asset = 0,
        Raw,
        Scene,
        AssetDirectory,
        RawDirectory,
        SceneDirectory,
        Push,
        Pop,
        Pack,
        PackEnd
    }

}   // class Define

}   // namespace EzfulAssetBundle
