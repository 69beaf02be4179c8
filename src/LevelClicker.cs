/*
 * Drives one level button on the level selection map. At Start, the button whose number equals the
 * GameManager's current level places the shared cursor next to itself. It also creates an empty
 * helper object tagged VirtCursor and selects itself. Selecting parents that helper to the button,
 * so the helper's parent marks the button selected last. Clicking another available button finds
 * the helper by tag and deselects its parent. It then moves the cursor, selects itself and writes
 * its number back to the GameManager. DrawStars adds three star markers under the button.
 */
using UnityEngine;

/*
 * Класс кнопки для окна выбора уровня
 * Файл LevelClicker.cs
 */
public class LevelClicker : MonoBehaviour {
	public bool available;											// Доступен или закрыт уровень
	public int levelNumber;											// Номер уровня
	public bool selected;											// Выбран уровень (или нет)
	public GameObject mapLock;										// Объект замочка
	private Animator anim;											// Аниматор кнопки
	private SpriteRenderer renderer;								// Компонент с картинкой кнопки
	private TextMesh textMesh;										// Надпись на кнопке
	private TextMesh textMeshShadow;								// Тень на надписи
	private GameObject cursor;										// Объект кнопки-указателя
	private GameObject virtCursor;									// Вспомогательный объект кнопки-указателя
	private LevelClicker cursorOwner;								// Кнопка-владелец указателя
	private Renderer cursorRenderer;								// Компонент с картинкой кнопки-указателя
	private Transform fullStar;										// Объект-префаб звезд в уровне
	private Transform emptyStar;									// Объект-префаб пустых мест для звезд
	private float starSize;											// Размер звезды
	private GameManager GM;

	void Awake () {
		GM = GameManager.Instance;
		anim = GetComponent <Animator> (); 							// Инициализация.
		renderer = GetComponent <SpriteRenderer> ();
		textMesh = GetComponentInChildren<TextMesh> ();
		// The shadow is the second TextMesh found in this object's hierarchy, so the button needs
		// at least two.
		textMeshShadow = GetComponentsInChildren<TextMesh> () [1];
		cursor = GameObject.FindGameObjectWithTag ("Cursor");
		cursorRenderer = cursor.GetComponent<Renderer> ();
		fullStar = GameObject.FindGameObjectWithTag ("GameController").GetComponent<MapController> ().fullStar;
		emptyStar = GameObject.FindGameObjectWithTag ("GameController").GetComponent<MapController> ().emptyStar;
		starSize = fullStar.gameObject.GetComponent<Renderer> ().bounds.size.x;
	}

	void Start () {
		// Only the button whose number matches the current level creates the helper and selects
		// itself.
		if (GM.currLevel == levelNumber) {
			SetCursorPosition();
			virtCursor = new GameObject();
			virtCursor.tag = "VirtCursor";
			Select(true);
		}

		// Unavailable buttons keep their lock and their text as set in the scene, and clicks on
		// them are ignored.
		if (available) { 
			mapLock.SetActive(false);
			textMesh.text = levelNumber.ToString();
			textMeshShadow.text = levelNumber.ToString();
		}
	}
	
	private void SetCursorPosition () {
		// The cursor sits left of the button by 10% of its own width and above it by 40% of its
		// height, keeping its z; e.g. a 2 by 1 cursor for a button at (5, 3) goes to (4.8, 3.4).
		cursor.transform.position = new Vector3 (this.transform.position.x - (cursorRenderer.bounds.size.x * 0.1f),
			this.transform.position.y + (cursorRenderer.bounds.size.y * 0.4f), cursor.transform.position.z);
	}
	
	void OnMouseDown () {
		if (!available) {
			return;
		}
		if (selected) {
			return;
		}
		if (cursor == null) {
			cursor = GameObject.FindGameObjectWithTag ("Cursor");
		}
		// Only the starting button sets virtCursor in Start, so the others look the helper up by
		// tag on their first click.
		if (virtCursor == null) {
			virtCursor = GameObject.FindGameObjectWithTag ("VirtCursor");
		}

		// The helper's parent is the button selected last; it is deselected first so its selected
		// animation flag is cleared before this button takes over.
		cursorOwner = virtCursor.transform.parent.gameObject.GetComponent<LevelClicker> ();
		cursorOwner.Select (false);
		SetCursorPosition ();
		Select (true);
		GM.currLevel = levelNumber;
	}

	/// <summary>
	/// starsCount must be 0 to 3. The first starsCount slots get full stars and the rest get empty
	/// ones, and all three are parented afterwards, which needs every slot filled. With starSize 1
	/// and the button at (0, 0), the slots are (-1, -0.7), (-0.2, -1) and (0.6, -0.7), at a fixed
	/// world z of -0.05.
	/// </summary>
	public void DrawStars (int starsCount) {
		Transform star1L = null, star2L = null, star3L = null;
		float zCoord = -0.05f, height = 0.7f, k2 = 0.2f, k3 = 0.6f;

		if (starsCount == 0) {
			star1L = Instantiate (emptyStar, new Vector3 (this.transform.position.x - starSize, 
				this.transform.position.y - (height * starSize), zCoord), Quaternion.Euler(0, 0, 0));
			
			star2L = Instantiate (emptyStar, new Vector3 (this.transform.position.x - (starSize * k2), 
				this.transform.position.y - starSize, zCoord), Quaternion.Euler(0, 0, 0));
			
			star3L = Instantiate (emptyStar, new Vector3 (this.transform.position.x + (starSize * k3), 
				this.transform.position.y - (height * starSize), zCoord), Quaternion.Euler(0, 0, 0));
		} else if (starsCount == 1) {
			star1L = Instantiate (fullStar, new Vector3 (this.transform.position.x - starSize, 
				this.transform.position.y - (height * starSize), zCoord), Quaternion.Euler(0, 0, 0));
			
			star2L = Instantiate (emptyStar, new Vector3 (this.transform.position.x - (starSize * k2), 
				this.transform.position.y - starSize, zCoord), Quaternion.Euler(0, 0, 0));
			
			star3L = Instantiate (emptyStar, new Vector3 (this.transform.position.x + (starSize * k3),
				this.transform.position.y - (height * starSize), zCoord), Quaternion.Euler(0, 0, 0));
		} else if (starsCount == 2) {
			star1L = Instantiate (fullStar, new Vector3 (this.transform.position.x - starSize, 
				this.transform.position.y - (height * starSize), zCoord), Quaternion.Euler(0, 0, 0));
			
			star2L = Instantiate (fullStar, new Vector3 (this.transform.position.x - (starSize * k2), 
				this.transform.position.y - starSize, zCoord), Quaternion.Euler(0, 0, 0));
			
			star3L = Instantiate (emptyStar, new Vector3 (this.transform.position.x + (starSize * k3), 
				this.transform.position.y - (height * starSize), zCoord), Quaternion.Euler(0, 0, 0));
		} else if (starsCount == 3) {
			star1L = Instantiate (fullStar, new Vector3 (this.transform.position.x - starSize, 
				this.transform.position.y - (height * starSize), zCoord), Quaternion.Euler(0, 0, 0));
			
			star2L = Instantiate (fullStar, new Vector3 (this.transform.position.x - (starSize * k2), 
				this.transform.position.y - starSize, zCoord), Quaternion.Euler(0, 0, 0));
			
			star3L = Instantiate (fullStar, new Vector3 (this.transform.position.x + (starSize * k3), 
				this.transform.position.y - (height * starSize), zCoord), Quaternion.Euler(0, 0, 0));
		}
		star1L.parent = this.transform;
		star2L.parent = this.transform;
		star3L.parent = this.transform;
	}

	/// <summary>
	/// Only selecting moves the helper; deselecting just clears the animation flag and the selected
	/// field, leaving the helper for the next selection to take.
	/// </summary>
	public void Select (bool value) {
		if (value) {
			virtCursor.transform.parent = this.transform;
		}
		anim.SetBool ("Selected", value); 							// Выбирается кнопка - проигрывается анимация
		selected = value;
	}
}
