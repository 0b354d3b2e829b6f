/// <summary>
/// Draws an ellipse or elliptical arc in local space on the object's LineRenderer. Awake must run
/// before SetSize, since it sets the vertex count, loop mode and angle span that CreatePoints uses
/// to place vertices, starting at (0, yradius).
/// </summary>
public class FX_Circle : UnityEngine.MonoBehaviour {
  // Parameters for drawing circle
  public float xradius = 0f;
  public float yradius = 0f;
  public float width = 0f;
  public float partAngle = 0f;

  private UnityEngine.LineRenderer _line;
  private int _segmentsCount;
  private float _fullAngle;

  // Number of output segments
  public int Segments = 40;

  private void Awake() {
    _line = gameObject.GetComponent<UnityEngine.LineRenderer>();
    _line.widthMultiplier *= width;
    if (partAngle != 0f && partAngle != 360f) {
      _line.loop = false;
      _fullAngle = partAngle;
      _segmentsCount = Segments;
    } else {
      _line.loop = true;
      // For a closed loop the last vertex stops one step short. For example, Segments 40 gives 39
      // steps of 9 degrees over 351, and loop joins the last vertex back to the first.
      _fullAngle = 360f - 360f / Segments;
      _segmentsCount = Segments - 1;
    }
    _line.SetVertexCount(_segmentsCount + 1);
    _line.useWorldSpace = false;
  }

  public void SetSize(float radius) {
    xradius = radius;
    yradius = radius;
    CreatePoints();
  }

  private void CreatePoints() {
    float x;
    float y;
    float z = 0f;
    float angle = 0f;
    for (int i = 0; i < _segmentsCount + 1; i++) {
      x = UnityEngine.Mathf.Sin(UnityEngine.Mathf.Deg2Rad * angle) * xradius;
      y = UnityEngine.Mathf.Cos(UnityEngine.Mathf.Deg2Rad * angle) * yradius;
      _line.SetPosition(i, new UnityEngine.Vector3(x, y, z));
      angle += _fullAngle / _segmentsCount;
    }
  }
}
