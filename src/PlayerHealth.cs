/*
 * Tracks the player's health and three power-up meters (defence, water, map), mirrors each onto a
 * UI slider, and runs the player's death sequence. TakeDamage sends a hit into the defence meter,
 * scaled by shieldMulti, while GameManager's defenceActive flag is set, and otherwise into health.
 * The first time health reaches zero it starts Death, which waits while the player is flying and
 * then schedules camera, sound, animation, dust, angel and game-over steps on fixed delays. Update
 * turns each hit into a screen flash that fades out. Awake needs an object tagged GameController,
 * an object named FallDust and a main camera in the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
	public Slider healthSlider;				// Current amount of health.
    public Slider defenceSlider;            // Current amount of defence.
    public Slider waterSlider;              // Current amount of breath.
    public Slider mapSlider;              // Current amount of map.
    public GameObject defenceIcon;
    public GameObject waterIcon;
    public GameObject mapIcon;
    public GameObject mapButton;
    public Image damageImage;				// The image that will be used to flash the screen.
	public AnimationClip deathClip;			// The animation clip to play when the player is dead.
	public PauseManager pauseManager;       // The pause manager.
	public float flashSpeed = 5f;			// The time speed for flashing screen.
	/// <summary>
	/// 25f/100f is 0.25, so a 20-point hit removes 5 points of defence.
	/// </summary>
	public float shieldMulti = 25f/100f;    // Shield deduction amount.
	public Color flashColour = new Color(1f, 0f, 0f, 0.1f);		// The colour that the screen will flash.
	public int startingHealth = 100;       // The amount of health the player starts the game with.
    public int livesCount = 5;
    public Transform angel;
    public AudioClip deadSound;


    CameraFly camFly;
    GameManager GM;
    public float currentHealth;
    public float currentDefense;
    public float currentWater;
    public float currentMap;
    public bool isDead;

    Animator playerAnim;
    HashIDs hash;
    ParticleSystem dustParticles;
    PlayerController playerControl;
    AudioSource audio;
    bool damaged;
  


    void Awake ()
	{
        GM = GameManager.Instance;
        playerAnim = GetComponent<Animator>();
        playerControl = GetComponent<PlayerController>();
        // Each lookup assumes its object exists in the scene; a missing one fails here with a null
        // reference.
        hash = GameObject.FindGameObjectWithTag("GameController").GetComponent<HashIDs>();
        dustParticles = GameObject.Find("FallDust").GetComponent<ParticleSystem>();
        camFly = Camera.main.GetComponent<CameraFly>();
        audio = GetComponent<AudioSource>();
    }

	void Start() {
        
        // Only health is reset here; the defence, water and map meters keep whatever values were
        // assigned to these public fields.
        currentHealth = startingHealth;
        isDead = false;
    }

	void Update ()
	{
		if(damaged)
		{
			damageImage.color = flashColour;
		}
		else
		{
			// Lerp closes a fraction flashSpeed * deltaTime of the remaining gap each frame; at 60
			// fps that is 5/60, about 8% per frame.
			damageImage.color = Color.Lerp (damageImage.color, Color.clear, flashSpeed * Time.deltaTime);
		}

		// Clearing the flag every frame means the full flash colour shows only on frames after a
		// hit and then fades.
		damaged = false;
	}

    public void DecreaseWaterProtection(float amount)
    {
        // Drains only while the water power-up is active; once the meter reaches zero the flag is
        // cleared and later calls do nothing.
        if(GM.waterActive == true) {
            currentWater -= amount;
            waterSlider.value = currentWater;
            if (currentWater <= 0)
            {
                GM.waterActive = false;
                waterIcon.SetActive(false);
            }
        }
    }

    public void DecreaseMap(float amount)
    {
        // Works like the water meter, but reaching zero also hides the map button.
        if (GM.mapActive == true)
        {
            currentMap -= amount;
            mapSlider.value = currentMap;
            if (currentMap <= 0)
            {
                GM.mapActive = false;
                mapIcon.SetActive(false);
                mapButton.SetActive(false);
            }
        }
    }


    public void TakeDamage (float amount, int enemy)
    {
        damaged = true;
        // While defence is active, health is untouched even if the hit exceeds the shield: with
        // defence 3 and a 20-point hit, defence becomes -2 and health stays the same.
        if (GM.defenceActive == true)
        {
            // Remove damage from player defence, if being hit using powerup
            currentDefense = currentDefense - (amount * shieldMulti);
            defenceSlider.value = currentDefense;
            if (currentDefense <= 0)
            {
                GM.defenceActive = false;
                defenceIcon.SetActive(false);
            }

        } else
        {
            // Remove damage from the current health.
            currentHealth = currentHealth - amount;
            // Set the health bar's value to the current health.
            healthSlider.value = currentHealth;
            // The isDead check makes Death start only once, even as later hits push health further
            // below zero.
            if (currentHealth <= 0 && !isDead)
            {
                isDead = true;
                StartCoroutine(Death(3, enemy));
            }

        }

    }

    /// <summary>
    /// After delayTime the player is marked dead and the death camera starts; the game-over screen
    /// comes a further 7 × delayTime later, so a delay of 1 ends the game at 8 seconds.
    /// </summary>
    public IEnumerator DrownInWater(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        isDead = true;
        StartCoroutine(camFly.ShowDeath(delayTime));
        StartCoroutine(GameOverScreen(delayTime*7));
    }

    IEnumerator Death(int time, int enemy)
    {

        // Waits in one-second steps, at most three, while the player is flying, so the death
        // animation starts on landing or after three seconds.
        while (time > 0 && playerControl.flying) 
        {
            time--;
            yield return new WaitForSeconds(1.0f);

        }

        StartCoroutine(camFly.ShowDeath(0));
        StartCoroutine(DeathSound(1f));
        playerAnim.SetBool(hash.deathBool, true);
        // From here, sound plays at 1 s, dust at 2.6 s for a bear or 2.1 s otherwise, the angel
        // appears at 2.8 s and the game-over screen loads at 4 s.
        if (enemy == Constants.ENEMY_BEAR)
        {
            StartCoroutine(StartDust(2.6f));
        } else
        {
            StartCoroutine(StartDust(2.1f));
        }
        StartCoroutine(InstantiateAngel(2.8f));
        StartCoroutine(GameOverScreen(4));
    }

    IEnumerator DeathSound(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        audio.clip = deadSound;
        audio.Play();
    }

    IEnumerator StartDust(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        dustParticles.Play();
    }

    IEnumerator InstantiateAngel(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        Instantiate(angel, transform.position, transform.rotation);
    }

    IEnumerator GameOverScreen(float delayTime) {

        yield return new WaitForSeconds(delayTime);
        pauseManager.EnableAllUI(false);
        // The fail result is stored on GameManager before the scene change so the GameOver scene
        // can read it.
        GM.gameResult = Constants.RESULT_FAIL;
        SceneManager.LoadScene("GameOver");
    }

}
