/// <summary>
/// Screen phases in order of play.
/// </summary>
enum PHASE : int{
	START=0, // タイトル
	TITLE,   // 使い方説明
	MAIN,    // ギターTAB譜
	END,     // 終了(QC完了)
	END_TRIAL, // 体険版終了
	EXIT     // 終了中
}
