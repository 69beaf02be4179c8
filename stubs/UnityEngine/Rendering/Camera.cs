// Stand-in for Unity's Camera and GeometryUtility: real projection maths and frustum planes; rendering draws nothing.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;

		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}

		public Rect pixelRect {
			get {
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public float aspect { get { Rect r = pixelRect; return r.width / r.height; } }
		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public void Render() { }

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hy = orthographic ? orthographicSize : v.z * TanHalf;
			return new Vector3(v.x / (hy * aspect) * 0.5f + 0.5f, v.y / hy * 0.5f + 0.5f, v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
	}

	public static class GeometryUtility {
		// Left, right, bottom, top, near, far; normals point into the frustum.
		public static Plane[] CalculateFrustumPlanes(Camera camera) {
			Transform t = camera.transform;
			Vector3 c = t.position, f = t.forward, r = t.right, u = t.up;
			Plane[] p = new Plane[6];
			if (camera.orthographic) {
				float hy = camera.orthographicSize, hx = hy * camera.aspect;
				p[0] = new Plane(r, c - r * hx);
				p[1] = new Plane(-r, c + r * hx);
				p[2] = new Plane(u, c - u * hy);
				p[3] = new Plane(-u, c + u * hy);
			} else {
				float ty = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), tx = ty * camera.aspect;
				p[0] = new Plane(r + f * tx, c);
				p[1] = new Plane(-r + f * tx, c);
				p[2] = new Plane(u + f * ty, c);
				p[3] = new Plane(-u + f * ty, c);
			}
			p[4] = new Plane(f, c + f * camera.nearClipPlane);
			p[5] = new Plane(-f, c + f * camera.farClipPlane);
			return p;
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane pl in planes) {
				Vector3 n = pl.normal;
				float reach = Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z;
				if (Vector3.Dot(n, c) + pl.distance + reach < 0f) return false;
			}
			return true;
		}
	}
}
