/*
 * Picks a random spoken line for each tournament event and keeps the pick so the caller can play
 * its matching voice clip. Each text array pairs index for index with a VOICE_GIRL_INDEX array,
 * and every GetRandom method stores the chosen pair in static wordData and returns its text.
 * GetWordData then hands back that stored pair. Because the state is static and shared, a later
 * pick by any caller replaces the earlier one, so the voice should be fetched right after the text
 * it belongs to.
 */
using UnityEngine;

public class TournamentManagerWordList
{
	/// <summary>
	/// Couples one displayed line with the voice clip that speaks it, so the text and audio can't
	/// fall out of step.
	/// </summary>
	public struct WordData
	{
		public string word;

		public AudioManager.VOICE_GIRL_INDEX voice;

		public WordData(string _word, AudioManager.VOICE_GIRL_INDEX _voice)
		{
			word = _word;
			voice = _voice;
		}
	}

	/// <summary>
	/// The lines contain Environment.NewLine breaks for on-screen layout. Each array must keep the
	/// same length and order as its _VOICE partner, because one index reads both.
	/// </summary>
	private static readonly string[] TOURNAMENT_START = new string[5] { "大会が始まったね！" + System.Environment.NewLine + "気を抜かずに" + System.Environment.NewLine + "頑張ろう！", "大会が始まったよ！" + System.Environment.NewLine + "優勝目指して" + System.Environment.NewLine + "頑張っていこう！", "大会開始！" + System.Environment.NewLine + "全力でいこう！", "大会開始だよ！" + System.Environment.NewLine + "目指せ優勝！", "緊張するね……" + System.Environment.NewLine + "実力を発揮できるよう" + System.Environment.NewLine + "頑張ろう！" };

	private static readonly AudioManager.VOICE_GIRL_INDEX[] TOURNAMENT_START_VOICE = new AudioManager.VOICE_GIRL_INDEX[5]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_2,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_3,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_4
	};

	/// <summary>
	/// Three match-start lines, paired one to one with MATCH_START_VOICE below.
	/// </summary>
	private static readonly string[] MATCH_START = new string[3] { "強そうだけど" + System.Environment.NewLine + "気合い入れていこう！", "練習の成果を" + System.Environment.NewLine + "発揮しよう！", "いつも通りいけば" + System.Environment.NewLine + "大丈夫！" + System.Environment.NewLine + "頑張って！" };

	private static readonly AudioManager.VOICE_GIRL_INDEX[] MATCH_START_VOICE = new AudioManager.VOICE_GIRL_INDEX[3]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_MATCH_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_MATCH_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_MATCH_2
	};

	private static readonly string[] WIN = new string[3] { "やったぁ！" + System.Environment.NewLine + "勝てたね！", "絶好調だね！" + System.Environment.NewLine + "優勝目指して" + System.Environment.NewLine + "頑張ろう！", "優勝に近づいたね！" + System.Environment.NewLine + "いい調子！" };

	private static readonly AudioManager.VOICE_GIRL_INDEX[] WIN_VOICE = new AudioManager.VOICE_GIRL_INDEX[3]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_WIN_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_WIN_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_WIN_2
	};

	/// <summary>
	/// Regret lines are single short phrases with no line breaks, unlike the other sets.
	/// </summary>
	private static readonly string[] LOSE_REGRET = new string[5] { "負けちゃった……", "惜しかったね……", "強敵だったね……", "うぅ、悔しい！", "勝ちたかったね……" };

	private static readonly AudioManager.VOICE_GIRL_INDEX[] LOSE_REGRET_VOICE = new AudioManager.VOICE_GIRL_INDEX[5]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_2,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_3,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_4
	};

	/// <summary>
	/// Encouragement lines paired index for index with LOSE_ENCOURAGE_VOICE.
	/// </summary>
	private static readonly string[] LOSE_ENCOURAGE = new string[5] { "次は勝てるよ！" + System.Environment.NewLine + "諦めないで！", "負けないように" + System.Environment.NewLine + "練習頑張ろう！", "もっと練習して" + System.Environment.NewLine + "見返してやろう！", "次こそは" + System.Environment.NewLine + "絶対優勝しようね！", "お疲れ様！" + System.Environment.NewLine + "今日はゆっくり" + System.Environment.NewLine + "休んでね！" };

	private static readonly AudioManager.VOICE_GIRL_INDEX[] LOSE_ENCOURAGE_VOICE = new AudioManager.VOICE_GIRL_INDEX[5]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_2,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_3,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_4
	};

	/// <summary>
	/// Regular-tournament victory lines. The second entry has the same text and the same
	/// TOURNAMENT_VICTORY_2 clip as the second entry of the national set.
	/// </summary>
	private static readonly string[] VICTORY = new string[2] { "優勝おめでとう！" + System.Environment.NewLine + "全国優勝もこの調子で" + System.Environment.NewLine + "いけるよ！", "優勝おめでとう！" + System.Environment.NewLine + "嬉しいね！" };

	private static readonly AudioManager.VOICE_GIRL_INDEX[] VICTORY_VOICE = new AudioManager.VOICE_GIRL_INDEX[2]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_2
	};

	/// <summary>
	/// Used instead of VICTORY when GetRandomVictory is told the tournament is the national one.
	/// </summary>
	private static readonly string[] VICTORY_NATIONAL_COMPE = new string[2] { "日本一だね！" + System.Environment.NewLine + "おめでとう！", "優勝おめでとう！" + System.Environment.NewLine + "嬉しいね！" };

	private static readonly AudioManager.VOICE_GIRL_INDEX[] VICTORY_NATIONAL_COMPE_VOICE = new AudioManager.VOICE_GIRL_INDEX[2]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_2
	};

	/// <summary>
	/// Last pick from any GetRandom method. Before any pick it holds the default struct, with a
	/// null word.
	/// </summary>
	private static WordData wordData;

	/// <summary>
	/// Scratch index shared by every picker. It is read only within the method that just set it.
	/// </summary>
	private static int wordIndex;

	public static string GetRandomTournamentStart()
	{
		// Unity's integer Random.Range excludes the maximum, so five entries give an index from 0
		// to 4, always valid for both arrays.
		wordIndex = Random.Range(0, TOURNAMENT_START.Length);
		wordData = new WordData(TOURNAMENT_START[wordIndex], TOURNAMENT_START_VOICE[wordIndex]);
		return wordData.word;
	}

	/// <summary>
	/// Same pattern as the other pickers: choose an index, store the pair, return the text.
	/// </summary>
	public static string GetRandomMatchStart()
	{
		wordIndex = Random.Range(0, MATCH_START.Length);
		wordData = new WordData(MATCH_START[wordIndex], MATCH_START_VOICE[wordIndex]);
		return wordData.word;
	}

	public static string GetRandomWin()
	{
		wordIndex = Random.Range(0, WIN.Length);
		wordData = new WordData(WIN[wordIndex], WIN_VOICE[wordIndex]);
		return wordData.word;
	}

	/// <summary>
	/// After a loss this can be followed by GetRandomLoseEncourage. Each call replaces the stored
	/// pair, so its voice should be fetched first.
	/// </summary>
	public static string GetRandomLoseRegret()
	{
		wordIndex = Random.Range(0, LOSE_REGRET.Length);
		wordData = new WordData(LOSE_REGRET[wordIndex], LOSE_REGRET_VOICE[wordIndex]);
		return wordData.word;
	}

	public static string GetRandomLoseEncourage()
	{
		wordIndex = Random.Range(0, LOSE_ENCOURAGE.Length);
		wordData = new WordData(LOSE_ENCOURAGE[wordIndex], LOSE_ENCOURAGE_VOICE[wordIndex]);
		return wordData.word;
	}

	/// <summary>
	/// The flag chooses between the national and the regular victory set. Both sets hold two
	/// entries, so the index is 0 or 1.
	/// </summary>
	public static string GetRandomVictory(bool _nationalCompe)
	{
		if (_nationalCompe)
		{
			wordIndex = Random.Range(0, VICTORY_NATIONAL_COMPE.Length);
			wordData = new WordData(VICTORY_NATIONAL_COMPE[wordIndex], VICTORY_NATIONAL_COMPE_VOICE[wordIndex]);
		}
		else
		{
			wordIndex = Random.Range(0, VICTORY.Length);
			wordData = new WordData(VICTORY[wordIndex], VICTORY_VOICE[wordIndex]);
		}
		return wordData.word;
	}

	/// <summary>
	/// Returns the most recent pick, so call it after the GetRandom method whose voice should play.
	/// </summary>
	public static WordData GetWordData()
	{
		return wordData;
	}
}
