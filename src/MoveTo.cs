using UnityEngine;

/// <summary>
/// 指定した座標へ移動させるスクリプト。
/// 移動中かどうかのプロパティを持っているので、WaitForEndOfFrameと共に使うと便利。
/// </summary>
public class MoveTo : MonoBehaviour
{
	public delegate void OnMoveStartDelegate (MoveTo moveTo);
	public delegate void OnMoveEndDelegate (MoveTo moveTo);

	/// <summary>
	/// 目的座標
	/// </summary>
	public Vector3	TargetPosition;

	/// <summary>
	/// 移動スピード
	/// </summary>
	public float	Speed;

	/// <summary>
	/// 移動開始時のコールバック
	/// </summary>
	public OnMoveStartDelegate		OnMoveStart;

	/// <summary>
	/// 移動終了時のコールバック
	/// </summary>
	public OnMoveEndDelegate		OnMoveEnd;

	/// <summary>
	/// 移動中なら<c>true</c>を、そうでないなら<c>false</c>を返す。
	/// 移動に使いたいなら必ずtrueをセットすること。
	/// </summary>
	public bool IsMoving = true;

	/// <summary>
	/// 移動を開始したかどうか。
	/// メッセージ類をOnUpdateで処理しているが、Edit&rarr;Project Settings&rarr;Script Execution Orderで
	/// このスクリプトのExecution Order値を小さくすればOnMoveStart等もオーバーライド出来る。
	/// </summary>
	bool moved = false;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update ()
	{
		// moved records whether the object moved on the previous frame, so OnMoveStart fires only
		// on the first frame of a movement and not on every frame after it.
		var oldMoved = moved;
		moved = false;

		if (!IsMoving) {
			return;
		}

		if (transform.position.Equals (TargetPosition)) {
			return;
		}

		var diff = TargetPosition - transform.position;
		var sqrMagnitude = diff.sqrMagnitude;
		// The per-frame distance is squared in the comparison below. For example Speed 10 and
		// deltaTime 0.02 give 0.2, so snapping happens within 0.2 units (sqrMagnitude ≤ 0.04).
		var distancePerFrame = Speed * Time.deltaTime;
		if (sqrMagnitude <= distancePerFrame * distancePerFrame) {
			// Snapping avoids overshooting the target; OnMoveEnd then runs on every frame in which
			// this branch is reached.
			transform.position = TargetPosition;
			if (null != OnMoveEnd) {
				OnMoveEnd(this);
			}
			return;
		}

		var normalVec = diff;
		normalVec.Normalize();

		var movePerFrame = normalVec * Speed * Time.deltaTime;
		transform.position += movePerFrame;
		if (!oldMoved && null != OnMoveStart) {
			OnMoveStart(this);
		}
		moved = true;
	}

	public System.Collections.IEnumerator WaitMoveEnd ()
	{
		if (!IsMoving) {
			yield break;
		}

		// Waits until the position exactly equals the target, which Update guarantees through the
		// snap.
		while (!transform.position.Equals(TargetPosition)) {
			yield return new WaitForEndOfFrame();
		}
	}
}
