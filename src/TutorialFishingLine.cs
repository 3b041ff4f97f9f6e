/*
 * Draws a two-point line between a begin and an end transform, each shifted by its own offset, and
 * reports the distance between those points in 3D or in the XY plane. Sync runs every Update and
 * writes both points, relative to this object's position, into the LineRenderer. It does nothing
 * while either transform is missing or the renderer is disabled.
 */
using UnityEngine;

public class TutorialFishingLine : MonoBehaviour
{
    // 始点.
    [SerializeField]
    private Transform beginTransform = null;

    // 終点.
    [SerializeField]
    private Transform endTransform = null;

    private LineRenderer lineRenderer = null;
    private float animeTime = 0f;     // 突上げアニメ時間.
    private float animeTimeCount = 0f;     // 突上げアニメ時間カウンタ.

    //----------------------------------------------------.
    // ロッド先端オフセット.
    [SerializeField]
    private Vector3 beginOffset = Vector3.zero;
    // 釣り餌オフセット.
    [SerializeField]
    private Vector3 endOffset = Vector3.zero;

    private Vector3 beginPoint = Vector3.zero;
    private Vector3 endPoint = Vector3.zero;

    //----------------------------------------------------.
    [SerializeField]    // パラメータ.
    private float dangleParam = 0.3f;

    [SerializeField]    // パラメータ2.
    private float dangle2Param = 0.3f;

    [SerializeField]    // 突上げアニメ時間.
    private float dangleAnimeTimeParam = 0.1f;

    //----------------------------------------------------.

    private LineRenderer _GetLineRenderer()
    {
        // The LineRenderer is fetched on first use and cached.
        if (lineRenderer == null)
        {
            lineRenderer = this.GetComponent<LineRenderer>();
        }

        return lineRenderer;
    }

    void Update()
    {
        Sync();
    }

    // 有効設定.
    public void SetActive(bool active)
    {
        LineRenderer lr = _GetLineRenderer();
        lr.enabled = active;
    }

    // ロッドと釣り＆餌までの長さ.
    public float GetLength()
    {
        Vector3 p0 = this._GetBeginPoint();
        Vector3 p1 = this._GetEndPoint();

        // ３Ｄの長さ.
        return (p0 - p1).magnitude;
    }

    // ロッドと釣り＆餌までの長さ(2Ｄ).
    public float GetLength2D()
    {
        // Assigning a Vector3 to a Vector2 drops z, so points (0,0,5) and (3,4,0) give 5 here but
        // about 7.07 from GetLength.
        Vector2 p0 = _GetBeginPoint();
        Vector2 p1 = _GetEndPoint();

        return (p1 - p0).magnitude;
    }

    //----------------------------------------------------.
    Vector3 _GetBeginPoint()
    {
        // Without a transform the last computed point is returned, initially Vector3.zero.
        if (beginTransform != null)
        {
            beginPoint = beginTransform.position + beginOffset;
        }

        return beginPoint;
    }

    Vector3 _GetEndPoint()
    {
        if (endTransform != null)
        {
            endPoint = endTransform.position + endOffset;
        }

        return endPoint;
    }

    //----------------------------------------------------.
    void Sync()
    {
        if ((beginTransform == null) || (endTransform == null))
            return;

        LineRenderer lr = this._GetLineRenderer();
        if (lr.enabled == false)
            return;

        Vector3 pos = transform.position;
        // Both points are written relative to this object's position rather than in world
        // coordinates.
        Vector3 b = this._GetBeginPoint() - pos;
        Vector3 e = this._GetEndPoint() - pos;

        lr.SetVertexCount(2);
        lr.SetPosition(0, b);
        lr.SetPosition(1, e);

        // 線幅はデフォルト固定.
        lr.SetWidth(10f, 10f);
        return;
    }
}
