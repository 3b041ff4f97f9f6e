/*
 * Turns an object about its z axis to face the way it is moving, measuring movement each frame
 * from the previous position and optionally capping the turn rate in degrees per second.
 * SetLookDirection snaps to a direction and resets the reference position; AngleGap reports how
 * far the capped turn still lags behind the target.
 */
using UnityEngine;

public class LookToFront : MonoBehaviour {

	[SerializeField]
	//オブジェクトの軸
	Vector2 baseDirection;

	[SerializeField]
	FishShadow shadow;
	/// <summary>
	/// 動かす前のポジション
	/// </summary>
	Vector3 beforePosition;
	/// <summary>
	/// 指向方向と今の方向の角度の差
	/// </summary>
	public float AngleGap=0f;
	/// <summary>
	/// 動かす時の倍率
	/// </summary>
	[SerializeField]
	float param = 0;
	/// <summary>
	/// 方向転換する速度を制限するかどうか
	/// </summary>
	[SerializeField]
	public bool limitRotate = true;
	/// <summary>
	/// 回転制限をかける時の最大値
	/// </summary>
	[SerializeField]
	public float maxRotateDegree = 30.0f;

	/// <summary>
	/// 指向方向を設定する
	/// </summary>
	/// <param name="direction"></param>
	public void SetLookDirection( Vector2 direction ){
		this.transform.localRotation = _GetRotate( direction );
		// Recorded so the next Update measures movement from this position.
		beforePosition = this.transform.position;
	}

	public void SetLookDirectionWithLimit( Vector2 direction, float limit ){
		this.transform.localRotation = Quaternion.RotateTowards( 
			this.transform.localRotation, 
			_GetRotate( direction ), 
			limit);
	}

	/// <summary>
	/// 指向方向から回転値に変換して返す
	/// </summary>
	/// <param name="direction"></param>
	/// <returns></returns>
	private Quaternion _GetRotate( Vector2 direction )
	{
		direction.Normalize ();
		//baseDirectionと同じ時は回転しない
		if( Vector2.Dot( direction, baseDirection ) > 0.99f ){
			return Quaternion.identity;
		}else{
			return Quaternion.FromToRotation( baseDirection, direction );
		}
	}

	void Update(){
		Vector3 newPosition = this.transform.position;
		Vector2 direction = (Vector2)( newPosition - beforePosition );
		Quaternion newRotation = _GetRotate ( direction );

		if (beforePosition != newPosition && this.transform.localRotation != newRotation) {
			Quaternion beforeRotation = this.transform.localRotation;
			Quaternion afterRotation = _GetRotate( direction );


			float beforeZ,afterZ,newZ,maxmove;

			beforeZ = beforeRotation.eulerAngles.z;

			afterZ = afterRotation.eulerAngles.z;

			// Unwraps the target across 0/360 so the turn takes the short way: beforeZ 350 and
			// afterZ 10 become 350 and 370, a 20 degree turn.
			if ( Mathf.Abs(afterZ-beforeZ) > 180 ) {
				afterZ = Mathf.Sign(afterZ-beforeZ)*-360 + afterZ ;
			}

			if ( limitRotate ) {
				// For example, 30 degrees per second over a 0.02 s frame allows 0.6 degrees.
				maxmove = maxRotateDegree * Time.deltaTime;

				newZ = Mathf.Clamp(afterZ, beforeZ - maxmove, beforeZ + maxmove);
			} else {
				newZ = afterZ;
			}

			AngleGap = afterZ-newZ;
			this.transform.localRotation = Quaternion.Euler (0, 0, newZ);
		} else {
			//動いてなかったらリセットしておく
			AngleGap = 0;
		}
		// Turning or not, the next move is measured from here.
		beforePosition = newPosition;
	}
}
