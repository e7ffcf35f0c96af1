/*
 * Holds the uniform, face, hair, shoulder and goggle assets set in the Inspector and answers
 * lookups by uniform number. Start sorts every uniform number into colour lists, with one set of
 * lists per gender, and GetMyUniformColorArray searches them to return a copy of a uniform's
 * colour group. Most lookups log a number at or past the count and fall back to uniform 0.
 * ChangeEnemyUniformTournament uses the colour numbers to pick a random replacement uniform.
 * GetSelectuniformOrder builds the uniform order on first call and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニフォーム管理
/// </summary>
public class UniformListManager : SingletonCustom<UniformListManager> {

	// ユニフォーム構造体
	[System.Serializable]
	public struct Uniform {
		[SerializeField] public Material boyMaterial;		// 男用マテリアル
		[SerializeField] public Material girlMaterial;		// 女用マテリアル
		/// <summary>
		/// Libero variants for GetLiberoMaterial; as with the normal pair, a missing girl material
		/// falls back to the boy one.
		/// </summary>
		[SerializeField] public Material boyLiberoMaterial;		// 男用マテリアル
		[SerializeField] public Material girlLiberoMaterial;		// 女用マテリアル

		[SerializeField] public bool noHair;				// 髪がないかどうか
		[SerializeField] public bool commonModel;			// 共通モデルかどうか
		/// <summary>
		/// Compared against GameDataParams.UNIFORM_COLOR; values matching no colour are filed under
		/// white when sorting.
		/// </summary>
		[SerializeField] public int colorTypeBoy;			// ユニフォームの色タイプ 男
		[SerializeField] public int colorTypeGirl;          // ユニフォームの色タイプ 女

		[SerializeField] public bool isNoneGoggles;			// ゴーグルなしかどうか
		/// <summary>
		/// CheckChangeGoggles tests only these outlined meshes, not the no-outline ones below.
		/// </summary>
		[SerializeField] public Mesh boyGogglesMesh;		// 男用ゴーグルメッシュ
		[SerializeField] public Mesh girlGogglesMesh;       // 女用ゴーグルメッシュ
		[SerializeField] public Mesh boyGogglesMeshNoneOutLine;     // 男用ゴーグルメッシュ
		[SerializeField] public Mesh girlGogglesMeshNoneOutLine;        // 女用ゴーグルメッシュ
	}

	// ゴーグルメッシュ
	public Mesh[] gogglesMesh = new Mesh[2];

	// ユニフォーム
	public List<Uniform> uniforms = new List<Uniform>();

	// 髪マテリアル
	public List<Material> hairMaterialsList;

	// 顔メッシュ
	public Mesh boyFaceMesh;
	public Mesh girlFaceMesh;

	// アウトラインのない顔メッシュ
	public Mesh boyFaceMeshNoneOutLine;
	public Mesh girlFaceMeshNoneOutLine;

	// 肩メッシュ
	public Mesh[] boyShoulderMesh;

	// アウトラインのない肩メッシュ
	public Mesh[] boyShoulderMeshNoneOutLine;

	// 肩メッシュ
	public Mesh[] girlShoulderMesh;

	// アウトラインのない肩メッシュ
	public Mesh[] girlShoulderMeshNoneOutLine;

	// アウトラインのない女用マテリアル
	public Material girlFaceMaterial;

	// アウトラインマテリアル
	public Material outLineMat;

	// ユニフォームについてくる選択する順番データ
	private List<OrderInsertData> selectUniformOrderInsertData = new List<OrderInsertData>() { new OrderInsertData(29, new int[] { 38, 39, 40, 41, 42 }) };
	/// <summary>
	/// Each entry means that the numbers in insertNo are listed right after uniform orderNo and are
	/// taken out of their normal place.
	/// </summary>
	public struct OrderInsertData {
		public int orderNo;
		public int[] insertNo;

		public OrderInsertData(int _orderNo, int[] _insertNo) {
			orderNo = _orderNo;
			insertNo = _insertNo;
		}
	}
	// 選択する順番
	private int[] selectUniformOrder;
	/// <summary>
	/// Work list of numbers not yet placed; it is filled only while the order is being built.
	/// </summary>
	private List<int> selectUniformOrderTemp = new List<int>();

	// ユニフォームの色ごとの番号リスト
	public List<int>[] whiteColorNo = new List<int>[] { new List<int>(), new List<int>() };
	/// <summary>
	/// Each colour field holds two lists, index 0 for boy colours and 1 for girl, and
	/// SortUniformsByColor fills them with uniform numbers in ascending order.
	/// </summary>
	public List<int>[] blackColorNo = new List<int>[] { new List<int>(), new List<int>() };
	public List<int>[] redColorNo = new List<int>[] { new List<int>(), new List<int>() };
	public List<int>[] blueColorNo = new List<int>[] { new List<int>(), new List<int>() };
	public List<int>[] greenColorNo = new List<int>[] { new List<int>(), new List<int>() };
	public List<int>[] yellowColorNo = new List<int>[] { new List<int>(), new List<int>() };
	public List<int>[] pinkColorNo = new List<int>[] { new List<int>(), new List<int>() };
	public List<int>[] orangeColorNo = new List<int>[] { new List<int>(), new List<int>() };
	public List<int>[] grayColorNo = new List<int>[] { new List<int>(), new List<int>() };
	public List<int>[] purpleColorNo = new List<int>[] { new List<int>(), new List<int>() };

	/// <summary>
	/// 開始処理
	/// </summary>
	private void Start() {
		// Sorting runs once here; a second call would add every number again.
		SortUniformsByColor();
	}

	/// <summary>
	/// ユニフォームを色で分ける
	/// </summary>
	private void SortUniformsByColor() {
		for (int n = 0; n < GetNum(); n++) {

			// 男性女性で異なる色で被るのを有りにする
			for (int p = 0; p < 2; p++) {
				// Colour numbers that match no case fall through to white, so each uniform ends up
				// in exactly one list per gender.
				switch (GetColorTypeNo(n, p)) {
					case (int)GameDataParams.UNIFORM_COLOR.WHITE:
						whiteColorNo[p].Add(n);
						break;
					case (int)GameDataParams.UNIFORM_COLOR.BLACK:
						blackColorNo[p].Add(n);
						break;
					case (int)GameDataParams.UNIFORM_COLOR.RED:
						redColorNo[p].Add(n);
						break;
					case (int)GameDataParams.UNIFORM_COLOR.BLUE:
						blueColorNo[p].Add(n);
						break;
					case (int)GameDataParams.UNIFORM_COLOR.GREEN:
						greenColorNo[p].Add(n);
						break;
					case (int)GameDataParams.UNIFORM_COLOR.YELLOW:
						yellowColorNo[p].Add(n);
						break;
					case (int)GameDataParams.UNIFORM_COLOR.PINK:
						pinkColorNo[p].Add(n);
						break;
					case (int)GameDataParams.UNIFORM_COLOR.ORANGE:
						orangeColorNo[p].Add(n);
						break;
					case (int)GameDataParams.UNIFORM_COLOR.GRAY:
						grayColorNo[p].Add(n);
						break;
					case (int)GameDataParams.UNIFORM_COLOR.PURPLE:
						purpleColorNo[p].Add(n);
						break;
					default:
						whiteColorNo[p].Add(n);
						break;
				}
			}
		}
	}

	/// <summary>
	/// マテリアルを取得
	/// </summary>
	/// <param name="_no">ユニフォーム番号</param>
	/// <returns>ユニフォームマテリアル</returns>
	public Material GetMaterial(int _no, bool _isGirl = false) {
		// Numbers at or past the count log an error and use uniform 0 instead.
		if (_no >= GetNum()) {
			Debug.LogError("ユニフォーム番号が存在しません！ --> " + _no);
			_no = 0;
		}

		// 受け取りそれぞれのマテリアルを返す
		if (_isGirl && uniforms[_no].girlMaterial) {
			return uniforms[_no].girlMaterial;
		}
		else {
			return uniforms[_no].boyMaterial;
		}
	}

	/// <summary>
	/// マテリアルを取得
	/// </summary>
	/// <param name="_no">ユニフォーム番号</param>
	/// <returns>ユニフォームマテリアル</returns>
	public Material GetLiberoMaterial(int _no, bool _isGirl = false) {
		if (_no >= GetNum()) {
			Debug.LogError("ユニフォーム番号が存在しません！ --> " + _no);
			_no = 0;
		}

		// 受け取りそれぞれのマテリアルを返す
		if (_isGirl && uniforms[_no].girlLiberoMaterial) {
			return uniforms[_no].girlLiberoMaterial;
		}
		else {
			return uniforms[_no].boyLiberoMaterial;
		}
	}

	/// <summary>
	/// 髪マテリアルを取得
	/// </summary>
	/// <param name="_no">取得する髪マテリアル番号</param>
	/// <returns>髪マテリアル</returns>
	public Material GetHairMaterial(int _no = 0) {
		// A bad number logs and returns material 0, which needs the list to have at least one
		// entry.
		if (_no >= hairMaterialsList.Count) {
			Debug.LogError("髪マテリアル番号が存在しません！ --> " + _no);
			_no = 0;
		}

		return hairMaterialsList[_no];
	}

	/// <summary>
	/// ユニフォーム色タイプ番号を取得
	/// </summary>
	/// <param name="_uniformNo">ユニフォーム番号</param>
	/// <param name="_genderNo">0：男　1：女</param>
	/// <returns>ユニフォーム色タイプ番号</returns>
	public int GetColorTypeNo(int _uniformNo, int _genderNo) {
		if (_uniformNo >= uniforms.Count) {
			Debug.LogError("ユニフォーム番号が存在しません！ --> " + _uniformNo);
			_uniformNo = 0;
		}

		// 受け取った色タイプを返す
		if (_genderNo == 0) { // 男
			return uniforms[_uniformNo].colorTypeBoy;
		}
		else { // 女
			return uniforms[_uniformNo].colorTypeGirl;
		}
	}

	/// <summary>
	/// ゴーグルメッシュを取得
	/// </summary>
	/// <param name="_no">ユニフォーム番号</param>
	/// <param name="_genderNo">0：男　1：女</param>
	/// <param name="_noneOutLine">アウトラインなしかどうか</param>
	/// <returns>ゴーグルメッシュ</returns>
	public Mesh GetChangeGoggles(int _no, int _genderNo, bool _noneOutLine) {
		if (_no >= uniforms.Count) {
			Debug.LogError("ユニフォーム番号が存在しません！ --> " + _no);
			_no = 0;
		}

		// 受け取ったゴーグルメッシュを返す
		if (_noneOutLine) {
			if (_genderNo == 0) { // 男
				return uniforms[_no].boyGogglesMeshNoneOutLine;
			}
			else { // 女
				return uniforms[_no].girlGogglesMeshNoneOutLine;
			}
		}
		else {
			if (_genderNo == 0) { // 男
				return uniforms[_no].boyGogglesMesh;
			}
			else { // 女
				return uniforms[_no].girlGogglesMesh;
			}
		}
	}

	/// <summary>
	/// ゴーグルメッシュを取得
	/// </summary>
	/// <returns>ゴーグルメッシュ</returns>
	public Mesh[] GetGogglesMesh() {

		// 受け取ったゴーグルメッシュを返す
		return gogglesMesh;
	}

	/// <summary>
	/// ユニフォーム数を取得
	/// </summary>
	/// <returns>ユニフォーム数</returns>
	public int GetNum() {
		return uniforms.Count;
	}

	/// <summary>
	/// ユニフォームの色が重なっているかどうかを確認する
	/// </summary>
	/// <param name="_uniformNo1">ユニフォーム１番号</param>
	/// <param name="_uniformNo2">ユニフォーム２番号</param>
	/// <param name="_genderNo1">ジェンダー１番号</param>
	/// <param name="_genderNo2">ジェンダー２番号</param>
	/// <returns>ユニフォームの色が重なっているかどうか</returns>
	public bool CheckOverlapColor(int _uniformNo1, int _uniformNo2, int _genderNo1, int _genderNo2) {
		// Compares the raw colour numbers, so two different numbers outside UNIFORM_COLOR count as
		// different here even though sorting files both under white.
		return (GetColorTypeNo(_uniformNo1, _genderNo1) == GetColorTypeNo(_uniformNo2, _genderNo2));
	}

	/// <summary>
	/// 髪がないかどうか
	/// </summary>
	/// <param name="_no">ユニフォーム番号</param>
	/// <returns>髪がないかどうか</returns>
	public bool CheckNoneHair(int _no) {
		if (_no >= uniforms.Count) {
			Debug.LogError("ユニフォーム番号が存在しません！ --> " + _no);
			_no = 0;
		}
		return uniforms[_no].noHair;
	}

	/// <summary>
	/// 共通モデルかどうか
	/// </summary>
	/// <param name="_no">ユニフォーム番号</param>
	/// <returns>共通モデルかどうか</returns>
	public bool CheckCommonModel(int _no) {
		return uniforms[_no].commonModel;
	}

	/// <summary>
	/// ゴーグルがないかどうか
	/// </summary>
	/// <param name="_no">ユニフォーム番号</param>
	/// <returns>ゴーグルがないかどうか</returns>
	public bool CheckNoneGoggles(int _no) {
		if (_no >= uniforms.Count) {
			Debug.LogError("ユニフォーム番号が存在しません！ --> " + _no);
			_no = 0;
		}
		return uniforms[_no].isNoneGoggles;
	}

	/// <summary>
	/// ゴーグル切り替えがあるかどうか
	/// </summary>
	/// <param name="_no">ユニフォーム番号</param>
	/// <param name="_isGirl">女かどうか</param>
	/// <returns>ゴーグル切り替えがあるかどうか</returns>
	public bool CheckChangeGoggles(int _no, bool _isGirl) {
		if (_no >= uniforms.Count) {
			Debug.LogError("ユニフォーム番号が存在しません！ --> " + _no);
			_no = 0;
		}
		if (_isGirl) {
			// True when the outlined goggle mesh for that gender is set.
			return uniforms[_no].girlGogglesMesh != null;
		}
		else {
			return uniforms[_no].boyGogglesMesh != null;
		}
	}

	/// <summary>
	/// 相手のユニフォームの色をかぶることを許さなくしたので変更する
	/// </summary>
	public void ChangeEnemyUniformTournament() {
		// Only tournament games are adjusted; other modes keep the uniforms they have.
		if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)) {
			return;
		}

		// Compares side 0 with side 1, each with its own gender; if the colours already differ,
		// nothing changes.
		if (!SingletonCustom<UniformListManager>.Instance.CheckOverlapColor(
				SchoolData.GetCommonUniformNo(0, GameSaveData.MainGameMode.MAX),
				SchoolData.GetCommonUniformNo(1, GameSaveData.MainGameMode.MAX),
				SchoolData.GetCommonGenderNo(0, GameSaveData.MainGameMode.MAX),
				SchoolData.GetCommonGenderNo(1, GameSaveData.MainGameMode.MAX))) {
			return;
		}

		int randomNumber;
		do {
			// Random.Range with ints excludes the upper bound, so any number from 0 to count − 1
			// can be drawn.
			randomNumber = Random.Range(0, SingletonCustom<UniformListManager>.Instance.GetNum());
		}
		// A candidate is tested with side 1's gender against side 0's colour, and it must be
		// neither side 0's number nor listed in any uniform unlock table. Drawing repeats until
		// one passes, so at least one such uniform must exist.
		while (SingletonCustom<UniformListManager>.Instance.CheckOverlapColor(
				SchoolData.GetCommonUniformNo(0, GameSaveData.MainGameMode.MAX),
				randomNumber,
				SchoolData.GetCommonGenderNo(0, GameSaveData.MainGameMode.MAX),
				SchoolData.GetCommonGenderNo(1, GameSaveData.MainGameMode.MAX))                 || // ユニフォームの色がかぶっていたら
				randomNumber == SchoolData.GetCommonUniformNo(0, GameSaveData.MainGameMode.MAX) || // 自分のユニフォーム番号と同じだったら（見た目は同じだが内部処理がちょっと違う）
				GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(randomNumber)                    || // ユニフォームアンロック条件を含んでいたら
				GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey(randomNumber)               || // ユニフォームアンロック条件を含んでいたら
				GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey(randomNumber));          // ユニフォームアンロック条件を含んでいたら
		// Stores the accepted number as the battle opponent's uniform.
		SchoolData.SetUniformNo(0, randomNumber, SchoolData.DataType.BATTLE_OPPONENT, true);

		Debug.Log("ユニフォームの色かぶり 相手のユニフォーム変更");
	}

	/// <summary>
	/// 自分とかぶらないユニフォーム色取得
	/// </summary>
	/// <param name="_no">ユニフォーム番号</param>
	/// <param name="_genderNo">性別番号</param>
	/// <returns>自分とかぶらないユニフォーム色番号</returns>
	public int[] GetMyUniformColorArray(int _no, int _genderNo) {
		// Walks the colour numbers and returns a copy of the first list for this gender that holds
		// _no, which is the uniform's own colour group because sorting puts each uniform in one
		// list. Example: if the girl red list is {3, 7, 12}, (7, 1) returns {3, 7, 12}.
		for (int i = 0; i < GameDataParams.uniformColorType.Length; i++) {
			switch (i) {
				// 白
				case (int)GameDataParams.UNIFORM_COLOR.WHITE:
					if (whiteColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(whiteColorNo[_genderNo]).ToArray();
					}
					break;

				// 黒
				case (int)GameDataParams.UNIFORM_COLOR.BLACK:
					if (blackColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(blackColorNo[_genderNo]).ToArray();
					}
					break;

				// 赤
				case (int)GameDataParams.UNIFORM_COLOR.RED:
					if (redColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(redColorNo[_genderNo]).ToArray();
					}
					break;

				// 青
				case (int)GameDataParams.UNIFORM_COLOR.BLUE:
					if (blueColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(blueColorNo[_genderNo]).ToArray();
					}
					break;

				// 緑
				case (int)GameDataParams.UNIFORM_COLOR.GREEN:
					if (greenColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(greenColorNo[_genderNo]).ToArray();
					}
					break;

				// 黄
				case (int)GameDataParams.UNIFORM_COLOR.YELLOW:
					if (yellowColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(yellowColorNo[_genderNo]).ToArray();
					}
					break;

				// ピンク
				case (int)GameDataParams.UNIFORM_COLOR.PINK:
					if (pinkColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(pinkColorNo[_genderNo]).ToArray();
					}
					break;

				// オレンジ
				case (int)GameDataParams.UNIFORM_COLOR.ORANGE:
					if (orangeColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(orangeColorNo[_genderNo]).ToArray();
					}
					break;

				// グレー
				case (int)GameDataParams.UNIFORM_COLOR.GRAY:
					if (grayColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(grayColorNo[_genderNo]).ToArray();
					}
					break;

				// 紫
				case (int)GameDataParams.UNIFORM_COLOR.PURPLE:
					if (purpleColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(purpleColorNo[_genderNo]).ToArray();
					}
					break;

				// Reached for loop values with no colour case; it checks white again, matching the
				// fallback used in sorting.
				default:
					if (whiteColorNo[_genderNo].Contains(_no)) {
						return DeepCopyHelper.DeepCopy(whiteColorNo[_genderNo]).ToArray();
					}
					break;
			}
		}

		// Used when no list holds _no, such as before Start has sorted or for a number past the
		// count.
		return new int[] { _no };
	}

	/// <summary>
	/// 選ぶ順番配列取得
	/// </summary>
	/// <returns></returns>
	public int[] GetSelectuniformOrder() {
		// Built on the first call and cached, so later calls return the same array.
		if (selectUniformOrder == null || selectUniformOrder.Length == 0) {
			selectUniformOrder = new int[uniforms.Count];
			for (int i = 0; i < uniforms.Count; i++) {
				selectUniformOrderTemp.Add(i);
			}
			int addDataIndex = -1;
			// Takes the next unplaced number, and right after an orderNo found in the insert data
			// writes that entry's numbers and removes them from the work list. With 45 uniforms
			// the result is 0–29, 38–42, 30–37, 43, 44.
			for (int i = 0; i < selectUniformOrder.Length; i++) {
				selectUniformOrder[i] = selectUniformOrderTemp[0];
				selectUniformOrderTemp.RemoveAt(0);

				addDataIndex = CheckOrderInsertData(selectUniformOrder[i]);
				if (addDataIndex >= 0) {
					for (int j = 0; j < selectUniformOrderInsertData[addDataIndex].insertNo.Length; j++) {
						// i also advances here, so the outer loop carries on after the inserted
						// block. Each inserted number must be a uniform number, so that the array
						// and the work list run out together.
						i++;
						selectUniformOrder[i] = selectUniformOrderInsertData[addDataIndex].insertNo[j];
						selectUniformOrderTemp.Remove(selectUniformOrderInsertData[addDataIndex].insertNo[j]);
					}
				}
			}
		}

		return selectUniformOrder;
	}

	/// <summary>
	/// 男顔メッシュ取得
	/// </summary>
	/// <returns></returns>
	public Mesh GetBoyFaceMesh() {
		return boyFaceMesh;
	}

	/// <summary>
	/// 女顔メッシュ取得
	/// </summary>
	/// <returns></returns>
	public Mesh GetGirlFaceMesh() {
		return girlFaceMesh;
	}

	/// <summary>
	/// アウトラインなし顔メッシュ取得
	/// </summary>
	/// <returns></returns>
	public Mesh GetBoyFaceMeshNoneOutLine() {
		return boyFaceMeshNoneOutLine;
	}

	/// <summary>
	/// アウトラインなし顔メッシュ取得
	/// </summary>
	/// <returns></returns>
	public Mesh GetGirlFaceMeshNoneOutLine() {
		return girlFaceMeshNoneOutLine;
	}

	/// <summary>
	/// 女の顔のマテリアル取得
	/// </summary>
	/// <returns></returns>
	public Material GetGirlFaceMaterial() {
		return girlFaceMaterial;
	}

	/// <summary>
	/// アウトラインマテリアル取得
	/// </summary>
	/// <returns></returns>
	public Material GetOutLineMat() {
		return outLineMat;
	}

	/// <summary>
	/// ユニフォームデータ挿入用データがあるかどうかを探す
	/// </summary>
	/// <param name="_orderNo"></param>
	/// <returns></returns>
	private int CheckOrderInsertData(int _orderNo) {
		// Returns the index of the first entry whose orderNo matches, or -1 when none does.
		for (int i = 0; i < selectUniformOrderInsertData.Count; i++) {
			if (selectUniformOrderInsertData[i].orderNo == _orderNo) {
				return i;
			}
		}
		return -1;
	}
}
