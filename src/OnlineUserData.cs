/*
 * Holds one player's online team profile as Unity component fields, alongside static lookup tables
 * shared by every instance: genders, subjects, clubs, prefectures, tactics and titles. It also
 * holds the static logic that records which titles a player has earned, where a title is a row of
 * AchiveList. Earned state lives in PlayerPrefs under ACHIEVE_OPEN plus a row index, which is set
 * to 1 once a title is opened. Per-type counters live under ACHIEVE_INT plus the ACHIEVE_TYPE
 * ordinal. Condition-based titles turn a type and an offset into a row index through
 * CheckIndexBase and the shared IndexBase field. Each newly announced title is appended to
 * newAchieveList, which SaveNewAchieve, LoadNewAchieve and DeleteNewAchieve mirror in one
 * comma-separated PlayerPrefs string.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// AchiveList has 235 rows, numbered 0 to 234, each pairing title text with unlock-condition text,
/// and that row number is the index every achievement method here works with. AchiveTag0 to
/// AchiveTag5 hold the same rows split into six consecutive groups (0–45, 46–72, 73–91, 92–163,
/// 164–179, 180–234), so a row added to or moved in one of them must be matched in AchiveList to
/// keep the indexes aligned. rankingRewardDifferentColorNo holds 164 and 167, the same starting
/// rows CheckIndexBase gives ONLINE_WEEKLY_WIN and ONLINE_WEEKLY_SCORE.
/// </summary>
public class OnlineUserData : MonoBehaviour
{
    // 名前
    public string name;
    // ユニフォームNo
    public int uniformNo;
    // ボールNo
    public int ballNo;
    // フォーメーションNo
    public int formationNo;
    // 性別No
    public int genderNo;
    // 地方No 
    public int address;
    // 結成日
    public int foundationDay;
    // チームデータ
    public string teamData;
    // 累計勝利
    public int totalWin;
    // 累計敗北
    public int totalLose;
    // 累計引分
    public int totalDraw;
    // 週間勝利
    public int weeklyWin;
    // 週間敗北
    public int weeklyLose;
    // 戦術
    public int tactics;
    // 称号１
    public int achieve1;
    // 称号２
    public int achieve2;
    // 称号リンク
    public int achieveLink;
    //トーナメント中の場合は1
    public int noBattle;

    //====================
    //=== 静的なデータ ====
    //====================

    // 性別
    public static string[] GenderList = { "男", "女" };

    // 教科
    public static string[] SubjectList = { "国語", "数学", "社会", "英語", "理科", "音楽", "美術", "体育", "技術", "家庭", "道徳" };

    // 課外活動
    public static string[] ClubList = { "野球部", "サッカー部", "テニス部", "卓球部", 
                                            "陸上部", "柔道部", "水泳部", "バレー部", "バスケ部", 
                                            "吹奏楽部", "美術部", "演劇部", "書道部" , "帰宅部" , "生徒会執行部", 
                                            "漫画アニメ部", "情報処理部", "軽音部", "剣道部"};

    // 課外活動(あいうえお順)
    public static string[] ClubListSort = { "野球部", "サッカー部", "テニス部", "卓球部", 
                                            "陸上部", "柔道部", "剣道部", "水泳部", "バレー部", "バスケ部", 
                                            "吹奏楽部", "軽音部", "美術部", "演劇部", "書道部" ,"情報処理部", 
                                            "漫画アニメ部", "帰宅部" , "生徒会執行部"};

    // 地方
    public static string[] AddressList = {"北海道", "青森", "岩手", "宮城", "秋田", "山形", "福島",
                                          "茨城", "栃木", "群馬", "埼玉", "千葉", "東京", "神奈川",
                                          "新潟", "富山", "石川", "福井", "山梨", "長野", "岐阜",
                                          "静岡", "愛知", "三重", "滋賀", "京都", "大阪", "兵庫",
                                          "奈良", "和歌山", "鳥取", "島根", "岡山", "広島", "山口",
                                          "徳島", "香川", "愛媛", "高知", "福岡", "佐賀", "長崎",
                                          "熊本", "大分", "宮崎", "鹿児島", "沖縄",
    };

    // 戦術
    public static string[] TacticsList = {
                                            "バランスよく戦おう！",
                                            "ガンガン攻めよう！",
                                            "慎重に対処！",
                                            "テクニックで翻弄！"
                                        };

    //実績を使っていないフラグもち
    public static int[] nonUseAchive = {139,167,168,169};

    //初期で参照する実績男の場合
    public static int[] InitialAchiveListMale = { 1, 11, 13, 15, 19, 21, 23, 25, 46, 47 };

    //初期で参照する実績女の場合
    public static int[] InitialAchiveListFemale = { 1, 12, 14, 16, 20, 22, 24, 25, 46, 47 };

    // 称号リスト  获取条件不能：[表示] データベースページ表示
    public static string[,] AchiveList = 
    {
            {"",     "[最初から選択可]"},// 0

            //=====
            //===  プロフィール  ===
            //=====

            // 1
            {"初心者", "[最初から選択可]"},{"小学生", "[最初から選択可]"},{"中学生", "[最初から選択可]"},
            {"高校生", "[最初から選択可]"},{"大学生", "[最初から選択可]"},{"社会人", "[最初から選択可]"},
            {"無職", "[最初から選択可]"},{"青年", "[最初から選択可]"},{"中年", "[最初から選択可]"},
            {"老人", "[最初から選択可]"},{"少年", "[最初から選択可]"},{"少女", "[最初から選択可]"},
            {"男", "[最初から選択可]"},{"女", "[最初から選択可]"},{"お兄さん", "[最初から選択可]"},
            {"お姉さん", "[最初から選択可]"},{"おじさん", "[最初から選択可]"},{"おばさん", "[最初から選択可]"},
            {"紳士", "[最初から選択可]"},
            {"淑女", "[最初から選択可]"},
            {"王", "[最初から選択可]"},{"姫", "[最初から選択可]"},{"ヒーロー", "[最初から選択可]"},{"ヒロイン", "[最初から選択可]"},
            {"アイドル", "[最初から選択可]"},{"友達", "[最初から選択可]"},{"ライバル", "[最初から選択可]"},{"精霊", "[最初から選択可]"},
            {"かけだし", "[強化アイテムを5種類解放]"},
            {"コレクター", "[強化アイテムを10種類解放]"},{"マニア", "[強化アイテムを15種類解放]"},{"博士", "[強化アイテムを20種類解放]"},
            {"ルーキー", "[ユニフォームを5種類解放]"},{"アマチュア", "[ユニフォームを10種類解放]"},{"プロ", "[ユニフォームを20種類解放]"},
            {"レジェンド", "[ユニフォームを30種類解放]"},
            {"見習い", "[全国遠征を10回行う]"},{"戦士", "[全国遠征を20回行う]"},{"隊長", "[全国遠征を50回行う]"},
            {"将軍", "[全国遠征を100回行う]"},{"勇者", "[全国遠征を200回行う]"},{"英雄", "[全国遠征を500回行う]"},
            {"伝説", "[全国遠征を1000回行う]"},{"神", "[全国遠征を3000回行う]"},{"最高神", "[全国遠征を5000回行う]"},
            
            //=====
            //=== プロフィール2 ===
            //=====
            {"平凡", "[最初から選択可]"},{"修行中", "[最初から選択可]"},
            {"自称", "[最初から選択可]"},{"化身", "[最初から選択可]"},{"奇跡", "[最初から選択可]"},{"魔法", "[最初から選択可]"},
            {"永遠", "[最初から選択可]"},{"通称", "[最初から選択可]"},{"集い", "[最初から選択可]"},
            {"努力", "[全国遠征で10勝]"},
            {"常連", "[全国遠征で30勝]"},
            {"手練れ", "[全国遠征で60勝]"},{"百戦錬磨", "[全国遠征で100勝]"},{"豪傑", "[全国遠征で300勝]"},
            {"最強", "[全国遠征で600勝]"},{"ラッキー", "[全国遠征で777勝]"},{"一騎当千", "[全国遠征で1000勝]"},
            {"無敵", "[全国遠征で1500勝]"},{"天下無双", "[全国遠征で3000勝]"},{"古今万勝", "[全国遠征で5000勝]"},
            {"逆境", "[全国遠征で10敗]"},

            {"不屈", "[全国遠征で30敗]"},
            {"闇", "[全国遠征で60敗]"},{"修羅", "[全国遠征で100敗]"},{"不死", "[全国遠征で300敗]"},
            {"ゾンビ", "[全国遠征で600敗]"},{"死神", "[全国遠征で1000敗]"},
            {"強い", "[最初から選択可]"},{"弱い", "[最初から選択可]"},
            {"やさしい", "[最初から選択可]"},{"怖い", "[最初から選択可]"},{"かっこいい", "[最初から選択可]"},{"可愛い", "[最初から選択可]"},
            {"良い", "[最初から選択可]"},{"悪い", "[最初から選択可]"},{"速い", "[最初から選択可]"},{"遅い", "[最初から選択可]"},
            {"明るい", "[最初から選択可]"},
            {"暗い", "[最初から選択可]"},{"好き", "[最初から選択可]"},
            {"楽しい", "[最初から選択可]"},{"すごい", "[最初から選択可]"},{"めずらしい", "[最初から選択可]"},{"危ない", "[最初から選択可]"},
            {"怪しい", "[最初から選択可]"},{"恐ろしい", "[最初から選択可]"},
            {"北海道", "[北海道を選択]"},{"青森", "[青森を選択]"},
            
            //=====
            //=== プロフィール3 ===
            //地方データ
            //=====
            {"岩手", "[岩手を選択]"},{"宮城", "[宮城を選択]"},{"秋田", "[秋田を選択]"},{"山形", "[山形を選択]"},{"福島", "[福島を選択]"},
            {"茨城", "[茨城を選択]"},{"栃木", "[栃木を選択]"},{"群馬", "[群馬を選択]"},{"埼玉", "[埼玉を選択]"},
            {"千葉", "[千葉を選択]"},{"東京", "[東京を選択]"},{"神奈川", "[神奈川を選択]"},
            {"新潟", "[新潟を選択]"},{"富山", "[富山を選択]"},{"石川", "[石川を選択]"},{"福井", "[福井を選択]"},{"山梨", "[山梨を選択]"},
            {"長野", "[長野を選択]"},{"岐阜", "[岐阜を選択]"},
            {"静岡", "[静岡を選択]"},{"愛知", "[愛知を選択]"},{"三重", "[三重を選択]"},
            {"滋賀", "[滋賀を選択]"},{"京都", "[京都を選択]"},{"大阪", "[大阪を選択]"},{"兵庫", "[兵庫を選択]"},{"奈良", "[奈良を選択]"},
            {"和歌山", "[和歌山を選択]"},
            {"鳥取", "[鳥取を選択]"},{"島根", "[島根を選択]"},{"岡山", "[岡山を選択]"},{"広島", "[広島を選択]"},{"山口", "[山口を選択]"},

            {"徳島", "[徳島を選択]"},{"香川", "[香川を選択]"},{"愛媛", "[愛媛を選択]"},{"高知", "[高知を選択]"},

            {"福岡", "[福岡を選択]"},
            {"佐賀", "[佐賀を選択]"},{"長崎", "[長崎を選択]"},{"熊本", "[熊本を選択]"},{"大分", "[大分を選択]"},{"宮崎", "[宮崎を選択]"},
            {"鹿児島", "[鹿児島を選択]"},{"沖縄", "[沖縄を選択]"},

            {"海外", "[海外を選択]"},


            //=====
            //=== プロフィール4 ===
            //=====
            {"日本", "[最初から選択可]"},{"世界", "[最初から選択可]"},
            {"魔界", "[最初から選択可]"},{"異世界", "[最初から選択可]"},{"地上", "[最初から選択可]"},{"海", "[最初から選択可]"},
            {"空", "[最初から選択可]"},{"山", "[最初から選択可]"},{"森", "[最初から選択可]"},{"町", "[最初から選択可]"},
            {"園", "[最初から選択可]"},
            {"社交場", "[最初から選択可]"},
            {"砦", "[最初から選択可]"},{"都", "[最初から選択可]"},
            {"頂点", "[最初から選択可]"},
            {"修行場", "[最初から選択可]"},
            {"戦場", "[最初から選択可]"},{"楽園", "[最初から選択可]"},
            {"地獄", "[最初から選択可]"},{"たまり場", "[最初から選択可]"},{"学び舎", "[最初から選択可]"},
            {"育成所", "[最初から選択可]"},
            {"エデン", "[最初から選択可]"},
            {"スクール", "[最初から選択可]"},

            //=====
            //===  実績のみ表示するとこ ===
            //=====

            {"キング", "[全国遠征 週間勝利数1位]"},{"エース", "[全国遠征 週間勝利数10位以内]"},{"新星", "[全国遠征 週間勝利数100位以内]"},
            {"得点王", "[全国遠征 週間得点率1位]"},{"MVP", "[全国遠征 週間得点率10位以内]"},{"MIP", "[全国遠征 週間得点率100位以内]"},
            {"優勝校", "[トーナメント 都道府県大会優勝]"},
            {"全国制覇", "[トーナメント 全国大会1回優勝]"},{"常連", "[トーナメント 全国大会5回優勝]"},
            {"古豪", "[トーナメント 全国大会10回優勝]"},{"名門", "[トーナメント 全国大会15回優勝]"},{"強豪", "[トーナメント 全国大会20回優勝]"},
            {"覇者", "[トーナメント 全国大会50回優勝]"},{"連覇", "[トーナメント 全国大会2連続優勝]"},{"常勝", "[トーナメント 全国大会3連続優勝]"},
            {"覇者", "[トーナメント 全国大会5連続優勝]"},


            //=====
            //=== 追加用プロフィール5 ===
            //=====
            {"水泳", "[最初から選択可]"},{"最速", "[最初から選択可]"},{"スイマー", "[最初から選択可]"},{"バタフライ", "[最初から選択可]"},{"クロール", "[最初から選択可]"},
            {"背泳ぎ", "[最初から選択可]"},{"平泳ぎ", "[最初から選択可]"},{"自由形", "[最初から選択可]"},{"メドレー", "[最初から選択可]"},{"リレー", "[最初から選択可]"},
            {"プール", "[最初から選択可]"},{"ストローク", "[最初から選択可]"},{"バサロ", "[最初から選択可]"},{"ドルフィン", "[最初から選択可]"},
            {"キック", "[最初から選択可]"},{"ターン", "[最初から選択可]"},{"けのび", "[最初から選択可]"},{"潜水", "[最初から選択可]"},
            {"飛び込み", "[最初から選択可]"},{"ビート板", "[最初から選択可]"},
            {"プル", "[最初から選択可]"},{"プッシュ", "[最初から選択可]"},{"長水路", "[最初から選択可]"},{"短水路", "[最初から選択可]"},
            {"キャッチ", "[最初から選択可]"},{"フィン", "[最初から選択可]"},{"スイミング", "[最初から選択可]"},{"フォーム", "[最初から選択可]"},{"シャワー", "[最初から選択可]"},
            {"ドリル", "[最初から選択可]"},
            {"犬かき", "[最初から選択可]"},{"伏し浮き", "[最初から選択可]"},{"浮き輪", "[最初から選択可]"},{"温水", "[最初から選択可]"},
            {"ゴーグル", "[最初から選択可]"},{"キャップ", "[最初から選択可]"},{"水着", "[最初から選択可]"},{"アンカー", "[最初から選択可]"},{"ミラクル", "[最初から選択可]"},
            {"キセキ", "[最初から選択可]"},
            {"スラム", "[最初から選択可]"},{"稀代", "[最初から選択可]"},{"王子", "[最初から選択可]"},{"皇帝", "[最初から選択可]"},
            {"貴公子", "[最初から選択可]"},{"魔術師", "[最初から選択可]"},{"エア", "[最初から選択可]"},{"巨人", "[最初から選択可]"},{"サイボーグ", "[最初から選択可]"},
            {"悪魔", "[最初から選択可]"},
            {"重戦車", "[最初から選択可]"},{"至宝", "[最初から選択可]"},{"赤い", "[最初から選択可]"},{"青い", "[最初から選択可]"},{"白い", "[最初から選択可]"},
            
    };

    // 称号リスト  获取条件不能：[表示] データベースページ表示  新规称号时，请尽量在末尾添加
    public static string[,] AchiveTag0 = 
    {
            {"",     "[最初から選択可]"},// 0

            //=====
            //===  プロフィール  ===
            //=====

            // 1
            {"初心者", "[最初から選択可]"},{"小学生", "[最初から選択可]"},{"中学生", "[最初から選択可]"},
            {"高校生", "[最初から選択可]"},{"大学生", "[最初から選択可]"},{"社会人", "[最初から選択可]"},
            {"無職", "[最初から選択可]"},{"青年", "[最初から選択可]"},{"中年", "[最初から選択可]"},
            {"老人", "[最初から選択可]"},{"少年", "[最初から選択可]"},{"少女", "[最初から選択可]"},
            {"男", "[最初から選択可]"},{"女", "[最初から選択可]"},{"お兄さん", "[最初から選択可]"},
            {"お姉さん", "[最初から選択可]"},{"おじさん", "[最初から選択可]"},{"おばさん", "[最初から選択可]"},
            {"紳士", "[最初から選択可]"},
            {"淑女", "[最初から選択可]"},
            {"王", "[最初から選択可]"},{"姫", "[最初から選択可]"},{"ヒーロー", "[最初から選択可]"},{"ヒロイン", "[最初から選択可]"},
            {"アイドル", "[最初から選択可]"},{"友達", "[最初から選択可]"},{"ライバル", "[最初から選択可]"},{"精霊", "[最初から選択可]"},
            {"かけだし", "[強化アイテムを5種類解放]"},
            {"コレクター", "[強化アイテムを10種類解放]"},{"マニア", "[強化アイテムを15種類解放]"},{"博士", "[強化アイテムを20種類解放]"},
            {"ルーキー", "[ユニフォームを5種類解放]"},{"アマチュア", "[ユニフォームを10種類解放]"},{"プロ", "[ユニフォームを20種類解放]"},
            {"レジェンド", "[ユニフォームを30種類解放]"},
            {"見習い", "[全国遠征を10回行う]"},{"戦士", "[全国遠征を20回行う]"},{"隊長", "[全国遠征を50回行う]"},
            {"将軍", "[全国遠征を100回行う]"},{"勇者", "[全国遠征を200回行う]"},{"英雄", "[全国遠征を500回行う]"},
            {"伝説", "[全国遠征を1000回行う]"},{"神", "[全国遠征を3000回行う]"},{"最高神", "[全国遠征を5000回行う]"},

    };

    // 称号リスト  获取条件不能：[表示] データベースページ表示  新规称号时，请尽量在末尾添加
    public static string[,] AchiveTag1 = 
    {
            //=====
            //=== プロフィール2 ===
            //=====
            {"平凡", "[最初から選択可]"},{"修行中", "[最初から選択可]"},
            {"自称", "[最初から選択可]"},{"化身", "[最初から選択可]"},{"奇跡", "[最初から選択可]"},{"魔法", "[最初から選択可]"},
            {"永遠", "[最初から選択可]"},{"通称", "[最初から選択可]"},{"集い", "[最初から選択可]"},
            {"努力", "[全国遠征で10勝]"},
            {"常連", "[全国遠征で30勝]"},
            {"手練れ", "[全国遠征で60勝]"},{"百戦錬磨", "[全国遠征で100勝]"},{"豪傑", "[全国遠征で300勝]"},
            {"最強", "[全国遠征で600勝]"},{"ラッキー", "[全国遠征で777勝]"},{"一騎当千", "[全国遠征で1000勝]"},
            {"無敵", "[全国遠征で1500勝]"},{"天下無双", "[全国遠征で3000勝]"},{"古今万勝", "[全国遠征で5000勝]"},
            {"逆境", "[全国遠征で10敗]"},

            {"不屈", "[全国遠征で30敗]"},
            {"闇", "[全国遠征で60敗]"},{"修羅", "[全国遠征で100敗]"},{"不死", "[全国遠征で300敗]"},
            {"ゾンビ", "[全国遠征で600敗]"},{"死神", "[全国遠征で1000敗]"},
    };

    // 称号リスト  获取条件不能：[表示] データベースページ表示  新规称号时，请尽量在末尾添加
    public static string[,] AchiveTag2 = 
    {
            {"強い", "[最初から選択可]"},{"弱い", "[最初から選択可]"},
            {"やさしい", "[最初から選択可]"},{"怖い", "[最初から選択可]"},{"かっこいい", "[最初から選択可]"},{"可愛い", "[最初から選択可]"},
            {"良い", "[最初から選択可]"},{"悪い", "[最初から選択可]"},{"速い", "[最初から選択可]"},{"遅い", "[最初から選択可]"},
            {"明るい", "[最初から選択可]"},
            {"暗い", "[最初から選択可]"},{"好き", "[最初から選択可]"},
            {"楽しい", "[最初から選択可]"},{"すごい", "[最初から選択可]"},{"めずらしい", "[最初から選択可]"},{"危ない", "[最初から選択可]"},
            {"怪しい", "[最初から選択可]"},{"恐ろしい", "[最初から選択可]"},
    };

    // 称号リスト  获取条件不能：[表示] データベースページ表示  新规称号时，请尽量在末尾添加
    public static string[,] AchiveTag3 = 
    {
            {"北海道", "[北海道を選択]"},{"青森", "[青森を選択]"},
            
            //=====
            //=== プロフィール3 ===
            //地方データ
            //=====
            {"岩手", "[岩手を選択]"},{"宮城", "[宮城を選択]"},{"秋田", "[秋田を選択]"},{"山形", "[山形を選択]"},{"福島", "[福島を選択]"},
            {"茨城", "[茨城を選択]"},{"栃木", "[栃木を選択]"},{"群馬", "[群馬を選択]"},{"埼玉", "[埼玉を選択]"},
            {"千葉", "[千葉を選択]"},{"東京", "[東京を選択]"},{"神奈川", "[神奈川を選択]"},
            {"新潟", "[新潟を選択]"},{"富山", "[富山を選択]"},{"石川", "[石川を選択]"},{"福井", "[福井を選択]"},{"山梨", "[山梨を選択]"},
            {"長野", "[長野を選択]"},{"岐阜", "[岐阜を選択]"},
            {"静岡", "[静岡を選択]"},{"愛知", "[愛知を選択]"},{"三重", "[三重を選択]"},
            {"滋賀", "[滋賀を選択]"},{"京都", "[京都を選択]"},{"大阪", "[大阪を選択]"},{"兵庫", "[兵庫を選択]"},{"奈良", "[奈良を選択]"},
            {"和歌山", "[和歌山を選択]"},
            {"鳥取", "[鳥取を選択]"},{"島根", "[島根を選択]"},{"岡山", "[岡山を選択]"},{"広島", "[広島を選択]"},{"山口", "[山口を選択]"},

            {"徳島", "[徳島を選択]"},{"香川", "[香川を選択]"},{"愛媛", "[愛媛を選択]"},{"高知", "[高知を選択]"},

            {"福岡", "[福岡を選択]"},
            {"佐賀", "[佐賀を選択]"},{"長崎", "[長崎を選択]"},{"熊本", "[熊本を選択]"},{"大分", "[大分を選択]"},{"宮崎", "[宮崎を選択]"},
            {"鹿児島", "[鹿児島を選択]"},{"沖縄", "[沖縄を選択]"},

            {"海外", "[海外を選択]"},

            //=====
            //=== プロフィール4 ===
            //=====
            {"日本", "[最初から選択可]"},{"世界", "[最初から選択可]"},
            {"魔界", "[最初から選択可]"},{"異世界", "[最初から選択可]"},{"地上", "[最初から選択可]"},{"海", "[最初から選択可]"},
            {"空", "[最初から選択可]"},{"山", "[最初から選択可]"},{"森", "[最初から選択可]"},{"町", "[最初から選択可]"},
            {"園", "[最初から選択可]"},
            {"社交場", "[最初から選択可]"},
            {"砦", "[最初から選択可]"},{"都", "[最初から選択可]"},
            {"頂点", "[最初から選択可]"},
            {"修行場", "[最初から選択可]"},
            {"戦場", "[最初から選択可]"},{"楽園", "[最初から選択可]"},
            {"地獄", "[最初から選択可]"},{"たまり場", "[最初から選択可]"},{"学び舎", "[最初から選択可]"},
            {"育成所", "[最初から選択可]"},
            {"エデン", "[最初から選択可]"},
            {"スクール", "[最初から選択可]"},
    };

    // 称号リスト  获取条件不能：[表示] データベースページ表示  新规称号时，请尽量在末尾添加
    public static string[,] AchiveTag4 = 
    {
            //=====
            //===  実績のみ表示するとこ ===
            //=====

            {"キング", "[全国遠征 週間勝利数1位]"},{"エース", "[全国遠征 週間勝利数10位以内]"},{"新星", "[全国遠征 週間勝利数100位以内]"},
            {"得点王", "[全国遠征 週間得点率1位]"},{"MVP", "[全国遠征 週間得点率10位以内]"},{"MIP", "[全国遠征 週間得点率100位以内]"},
            {"優勝校", "[トーナメント 都道府県大会優勝]"},
            {"全国制覇", "[トーナメント 全国大会1回優勝]"},{"常連", "[トーナメント 全国大会5回優勝]"},
            {"古豪", "[トーナメント 全国大会10回優勝]"},{"名門", "[トーナメント 全国大会15回優勝]"},{"強豪", "[トーナメント 全国大会20回優勝]"},
            {"覇者", "[トーナメント 全国大会50回優勝]"},{"連覇", "[トーナメント 全国大会2連続優勝]"},{"常勝", "[トーナメント 全国大会3連続優勝]"},
            {"覇者", "[トーナメント 全国大会5連続優勝]"},
    };

    // 称号リスト  获取条件不能：[表示] データベースページ表示  新规称号时，请尽量在末尾添加
    public static string[,] AchiveTag5 = 
    {
            //=====
            //=== 追加用プロフィール5 ===
            //=====
            {"水泳", "[最初から選択可]"},{"最速", "[最初から選択可]"},{"スイマー", "[最初から選択可]"},{"バタフライ", "[最初から選択可]"},{"クロール", "[最初から選択可]"},
            {"背泳ぎ", "[最初から選択可]"},{"平泳ぎ", "[最初から選択可]"},{"自由形", "[最初から選択可]"},{"メドレー", "[最初から選択可]"},{"リレー", "[最初から選択可]"},
            {"プール", "[最初から選択可]"},{"ストローク", "[最初から選択可]"},{"バサロ", "[最初から選択可]"},{"ドルフィン", "[最初から選択可]"},
            {"キック", "[最初から選択可]"},{"ターン", "[最初から選択可]"},{"けのび", "[最初から選択可]"},{"潜水", "[最初から選択可]"},
            {"飛び込み", "[最初から選択可]"},{"ビート板", "[最初から選択可]"},
            {"プル", "[最初から選択可]"},{"プッシュ", "[最初から選択可]"},{"長水路", "[最初から選択可]"},{"短水路", "[最初から選択可]"},
            {"キャッチ", "[最初から選択可]"},{"フィン", "[最初から選択可]"},{"スイミング", "[最初から選択可]"},{"フォーム", "[最初から選択可]"},{"シャワー", "[最初から選択可]"},
            {"ドリル", "[最初から選択可]"},
            {"犬かき", "[最初から選択可]"},{"伏し浮き", "[最初から選択可]"},{"浮き輪", "[最初から選択可]"},{"温水", "[最初から選択可]"},
            {"ゴーグル", "[最初から選択可]"},{"キャップ", "[最初から選択可]"},{"水着", "[最初から選択可]"},{"アンカー", "[最初から選択可]"},{"ミラクル", "[最初から選択可]"},
            {"キセキ", "[最初から選択可]"},
            {"スラム", "[最初から選択可]"},{"稀代", "[最初から選択可]"},{"王子", "[最初から選択可]"},{"皇帝", "[最初から選択可]"},
            {"貴公子", "[最初から選択可]"},{"魔術師", "[最初から選択可]"},{"エア", "[最初から選択可]"},{"巨人", "[最初から選択可]"},{"サイボーグ", "[最初から選択可]"},
            {"悪魔", "[最初から選択可]"},
            {"重戦車", "[最初から選択可]"},{"至宝", "[最初から選択可]"},{"赤い", "[最初から選択可]"},{"青い", "[最初から選択可]"},{"白い", "[最初から選択可]"},

    };

    //リンク文言  0がnull
    public static string[] AchiveLinkList = { "", "か", "が", "で", "と", "な", "に", "の", "は", "も", "や", "を", "から", "ほど", "より", "&" };

    //週間ランキングの報酬の色を変える称号番号
    public static int[] rankingRewardDifferentColorNo = { 164, 167 };


    //==========================
    //=== ローカルプレイデータ ===
    //==========================

    // ACHIEVE_OPENn = 取得済みかどうか ※nは実績No(0は含まない)
    private static string ACHIEVE_OPEN = "ACHIEVE_OPEN";
    // ACHIEVE_INTn = 現在の値  (勝利数や敗北数など)　※nは実績No(0は含まない)
    private static string ACHIEVE_INT = "ACHIEVE_INT";

    /// <summary>
    /// Each member names a family of condition-based titles. CheckIndexBase maps it to the
    /// AchiveList row where its tiers begin, and its ordinal (OPEN_ITEM is 0 through
    /// TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY at 9) becomes the suffix of its ACHIEVE_INT counter
    /// key, so reordering members moves every stored counter.
    /// </summary>
    public enum ACHIEVE_TYPE
    {
        /// <summary>
        /// Rows 29–32, for 5, 10, 15 and 20 enhancement items unlocked.
        /// </summary>
        OPEN_ITEM,
        /// <summary>
        /// Rows 33–36, for 5, 10, 20 and 30 uniforms unlocked.
        /// </summary>
        OPEN_UNIFORM,
        /// <summary>
        /// Rows 37–45, nine tiers from 10 to 5000 expeditions played.
        /// </summary>
        ONLINE_BATTLE_NUM,
        /// <summary>
        /// Rows 55–65, eleven tiers from 10 to 5000 expedition wins.
        /// </summary>
        ONLINE_BATTLE_WIN,
        /// <summary>
        /// Rows 66–72, seven tiers from 10 to 1000 expedition losses.
        /// </summary>
        ONLINE_BATTLE_LOSE,
        /// <summary>
        /// Rows 164–166, for weekly win rank 1, top 10 and top 100.
        /// </summary>
        ONLINE_WEEKLY_WIN,
        /// <summary>
        /// Rows 167–169, the weekly scoring-rate ranks; all three are listed in nonUseAchive.
        /// </summary>
        ONLINE_WEEKLY_SCORE,
        /// <summary>
        /// Row 170 only, so the offset passed with this type is 0.
        /// </summary>
        TOURNAMENT_PREFECTURES_CHAMPION,
        /// <summary>
        /// Rows 171–176, for 1 to 50 national tournament wins.
        /// </summary>
        TOURNAMENT_NATIONAL_CHAMPION,
        /// <summary>
        /// Rows 177–179, for 2, 3 and 5 consecutive national wins.
        /// </summary>
        TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY
    }


    //取得済みフラグのみの称号はtypeのみを指定すればいい
    //取得済みのints値を使う場合は上記のAchieveType.xx ,は回数を記載
    private static int IndexBase = 0;

    //取得した実績を以下に入れてく
    public static List<int> newAchieveList = new List<int>();

    /// <summary>
    /// Reports whether a row index is one of the entries in nonUseAchive.
    /// </summary>
    public static bool CheckNonUse(int _no)
    {
        // Linear scan, since the table holds only four entries.
        for (int i = 0; i < nonUseAchive.Length; i++)
        {
            if (_no == nonUseAchive[i])
            {
                //そんな称号ないよ
                return true;
            }
        }
        // Any other value gives false, including negatives and indexes beyond row 234.
        return false;
    }

    /// <summary>
    /// Title-text overload: checks the text against column 0 of each row listed in nonUseAchive.
    /// </summary>
    public static bool CheckNonUse(string _achive)
    {
        // Matching is by text, not by index, so any row whose title text equals one of those rows'
        // text also gives true.
        for (int i = 0; i < nonUseAchive.Length; i++)
        {
            // A null argument matches none of these rows, since none of their texts is null, and
            // falls through to false.
            if (_achive == AchiveList[nonUseAchive[i],0])
            {
                //そんな称号ないよ
                return true;
            }
        }
        // Also the result for an empty string, since none of the four listed rows has empty title
        // text.
        return false;
    }

    /// <summary>
    /// Sets the shared static IndexBase to the first AchiveList row of the given type's tiers.
    /// Callers must read IndexBase right after this call, because the next call overwrites it.
    /// </summary>
    private static void CheckIndexBase(ACHIEVE_TYPE type)
    {
        // All ten ACHIEVE_TYPE members have a case. A member added without one would leave
        // IndexBase at whatever the previous call set.
        switch (type)
        {
            // Row 29 is the first title in the enhancement-item run (5 items).
            case ACHIEVE_TYPE.OPEN_ITEM: IndexBase = 29; break;

            case ACHIEVE_TYPE.OPEN_UNIFORM: IndexBase = 33; break;

            case ACHIEVE_TYPE.ONLINE_BATTLE_NUM: IndexBase = 37; break;

            // For example, offset 0 gives row 55 (10 wins) and offset 3 gives row 58 (100 wins).
            case ACHIEVE_TYPE.ONLINE_BATTLE_WIN: IndexBase = 55; break;

            case ACHIEVE_TYPE.ONLINE_BATTLE_LOSE: IndexBase = 66; break;

            case ACHIEVE_TYPE.ONLINE_WEEKLY_WIN: IndexBase = 164; break;

            case ACHIEVE_TYPE.ONLINE_WEEKLY_SCORE: IndexBase = 167; break;

            case ACHIEVE_TYPE.TOURNAMENT_PREFECTURES_CHAMPION: IndexBase = 170; break;

            case ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION: IndexBase = 171; break;

            // Rows 177–179 cover the 2-, 3- and 5-in-a-row national championships.
            case ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY: IndexBase = 177; break;
        }
    }

    /// <summary>
    /// True when at least one title has been opened and announced since the list was last cleared
    /// or loaded.
    /// </summary>
    public static bool CheckNewAchieve()
    {
        bool flg = false;

        // Count is zero after DeleteNewAchieve, or after LoadNewAchieve finds an empty string.
        if (newAchieveList.Count > 0)
        {
            flg = true;
        }

        return flg;
    }

    /// <summary>
    /// Serialises newAchieveList in order as comma-separated decimal text; for example [58, 164]
    /// becomes "58,164".
    /// </summary>
    public static void SaveNewAchieve()
    {
        int[] numIntArray = newAchieveList.ToArray();

        string[] numString = new string[numIntArray.Length];
        // Each entry is converted separately so that string.Join receives plain strings.
        for (int i = 0; i < numIntArray.Length; i++)
        {
            numString[i] = numIntArray[i].ToString();
        }

        // An empty list joins to an empty string, which LoadNewAchieve reads back as an empty
        // list.
        string numText = string.Join(",", numString);

        // PlayerPrefs.Save is not called here, unlike SetAchieveInt, so the value reaches disk
        // whenever Unity next writes its preferences.
        PlayerPrefs.SetString("NEW_ACHIEVE_FLG", numText);
    }

    /// <summary>
    /// Replaces newAchieveList with the list last stored by SaveNewAchieve, discarding any entries
    /// added since then that were not saved.
    /// </summary>
    public static void LoadNewAchieve()
    {
        // A missing key reads as the empty-string default and is handled like an empty list.
        string numText = PlayerPrefs.GetString("NEW_ACHIEVE_FLG", "");
        // An empty string would split into a single empty piece that int.Parse rejects, so it is
        // handled before splitting.
        if (numText == "")
        {
            newAchieveList = new List<int>();
            return;
        }

        // For example, "58,164" splits into "58" and "164".
        string[] numArrayText = numText.Split(',');
        int[] numArray = new int[numArrayText.Length];
        for (int i = 0; i < numArray.Length; i++)
        {
            // int.Parse throws on a non-numeric or empty piece such as the one from a trailing
            // comma, so the stored text must come only from SaveNewAchieve.
            numArray[i] = int.Parse(numArrayText[i]);
        }

        // A fresh list is assigned rather than filling the old one, so any earlier reference to
        // the previous list no longer tracks this field.
        newAchieveList = new List<int>(numArray);
    }

    /// <summary>
    /// Clears the pending titles both in memory and in PlayerPrefs, so neither CheckNewAchieve nor
    /// a later LoadNewAchieve sees them.
    /// </summary>
    public static void DeleteNewAchieve()
    {
        newAchieveList = new List<int>();

        // An empty string is stored rather than the key being deleted, and LoadNewAchieve treats
        // both the same way.
        PlayerPrefs.SetString("NEW_ACHIEVE_FLG", "");
    }

    /// <summary>
    /// Marks a row as earned only the first time, so repeat calls do nothing and no row enters
    /// newAchieveList twice. The index is not range-checked against AchiveList.
    /// </summary>
    public static void OpenAchieve(int index, bool defaultFlg = false)
    {
        // A missing key reads as 0, so a row that was never touched counts as not opened.
        if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 0)
        {
            PlayerPrefs.SetInt(ACHIEVE_OPEN + index, 1);

            // Pass true for titles that are open from the start, so they are stored without being
            // announced as new.
            if (!defaultFlg)
            {
                //取得実績リストに登録
                newAchieveList.Add(index);
            }
        }
    }

    /// <summary>
    /// True only when the stored flag is exactly 1. A missing key gives 0, and so false.
    /// </summary>
    public static bool CheckOpenAchieve(int index)
    {
        bool flg = false;

        if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 1)
        {
            flg = true;
        }

        return flg;
    }

    /// <summary>
    /// Opens every title marked as selectable from the start: rows 0–28, 46–54, 73–91, 140–163 and
    /// 180–234. defaultFlg keeps them out of newAchieveList.
    /// </summary>
    public static void DefaultOpenAchieve()
    {
        // Row 234 is the last row and is opened last by the final loop, so finding it open means a
        // previous run finished. If a run stopped earlier, the next call redoes all ranges, and
        // OpenAchieve skips rows already set.
        if (OnlineUserData.CheckOpenAchieve(234))
        {
            //もうチェック済み
            return;
        }

        //初期状態で選択可称号を開放するメソッド
        for (int i = 0; i <= 28; i++)
        {
            // Row 0 is the empty title, so it is opened along with rows 1–28.
            OpenAchieve(i, true);
        }

        for (int i = 46; i <= 54; i++)
        {
            OpenAchieve(i, true);
        }

        // Rows 73–91 are the adjective titles that follow the expedition-loss tiers.
        for (int i = 73; i <= 91; i++)
        {
            OpenAchieve(i, true);
        }

        // The range stops at 163 so that the ranking and tournament rows 164–179 stay locked.
        for (int i = 140; i <= 163; i++)
        {
            OpenAchieve(i, true);
        }

        for (int i = 180; i <= 234; i++)
        {
            OpenAchieve(i, true);
        }

    }

    /// <summary>
    /// チート用全開放メソッド
    /// </summary>
    public static void AllOpenAchieve()
    {
        // GetLength(0) is the row count, 235, so this covers rows 0 to 234, which also includes
        // row 234 and makes DefaultOpenAchieve return early later.
        for (int i = 0; i < OnlineUserData.AchiveList.GetLength(0); i++)
        {
            // No defaultFlg is passed, so every row not already open is appended to
            // newAchieveList.
            OpenAchieve(i);
        }
    }

    //条件があるものはこれで解放
    public static void OpenAchieveType(ACHIEVE_TYPE type , int index = 0)
    {
        // Must run first so that IndexBase holds this type's starting row before it is added.
        OnlineUserData.CheckIndexBase(type);

        // Converts the offset within the type into an AchiveList row; for example,
        // ONLINE_WEEKLY_WIN with offset 1 gives 164 + 1 = 165. Offsets past a type's run land in
        // the rows of the next group.
        index += IndexBase;

        // Same first-time-only rule as OpenAchieve, so reaching the same tier again does not
        // re-announce it.
        if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 0)
        {
            PlayerPrefs.SetInt(ACHIEVE_OPEN + index, 1);

            //取得実績リストに登録
            newAchieveList.Add(index);
        }
    }

    //条件があるものの解放済みを確認
    public static bool CheckOpenAchieveType(ACHIEVE_TYPE type, int index = 0)
    {
        // Uses the same type-plus-offset to row mapping as OpenAchieveType, so the same arguments
        // check the row that call would open.
        OnlineUserData.CheckIndexBase(type);

        // For example, ONLINE_BATTLE_LOSE with offset 2 gives 66 + 2 = row 68.
        index += IndexBase;

        bool flg = false;

        // As in CheckOpenAchieve, only a stored value of exactly 1 counts as opened.
        if (PlayerPrefs.GetInt(ACHIEVE_OPEN + index, 0) == 1)
        {
            flg = true;
        }

        return flg;
    }

    /// <summary>
    /// Overwrites the counter for a type with num and writes PlayerPrefs to disk immediately.
    /// </summary>
    public static void SetAchieveInt(ACHIEVE_TYPE type , int num)
    {
        // The counter key below depends only on the enum ordinal, so this call only refreshes the
        // shared IndexBase.
        OnlineUserData.CheckIndexBase(type);

        //勝利数などの　該当の数値を設定
        PlayerPrefs.SetInt(ACHIEVE_INT + ((int)type) ,num);

        //保存
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds num to a type's counter and stores the total; a counter never written starts from 0.
    /// For example, a stored 9 with num 1 becomes 10. num may be negative, and int addition wraps
    /// on overflow because C# arithmetic is unchecked by default.
    /// </summary>
    public static void PlusAchieveInt(ACHIEVE_TYPE type, int num = 1)
    {
        // Only updates the shared IndexBase; the key is built from the ordinal, for example
        // ONLINE_BATTLE_WIN gives "ACHIEVE_INT3".
        OnlineUserData.CheckIndexBase(type);

        //勝利数などの　該当の数値を取得するメソッド
        int achieveInt = PlayerPrefs.GetInt(ACHIEVE_INT + ((int)type),0);

        //因数加算
        achieveInt += num;

        //取得した数値を保存
        PlayerPrefs.SetInt(ACHIEVE_INT + ((int)type), achieveInt);

        //保存
        PlayerPrefs.Save();
    }

    //勝利数などの　該当の数値を取得
    public static int GetAchieveInt(ACHIEVE_TYPE type)
    {
        // Reads the counter written by SetAchieveInt or PlusAchieveInt for the same type.
        OnlineUserData.CheckIndexBase(type);

        // Returns 0 when the counter has never been set.
        return PlayerPrefs.GetInt(ACHIEVE_INT + ((int)type),0);
    }

}
