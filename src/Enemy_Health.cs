/*
 * Tracks an enemy's health and status effects, shows them on a slider in a per-enemy world canvas,
 * and removes the enemy with a score award when health reaches zero. Trigger contacts with tagged
 * hazards either deal direct damage or start poison or slow. Update ticks those effects by elapsed
 * time and ends each one after its own timer. Slow changes the sibling EnemyScript's agent speed,
 * and the end of a slow restores walkSpeed. setColor swaps a status icon on the bar to match the
 * current mix of effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy_Health : MonoBehaviour
{
    public float health = 100.0f;
    public float poison_damage = 0.3f;
    public float poison_end_time = 10.0f;
    public float slow_end_time = 10.0f;
    public bool is_poisoned = false;
    public bool is_slowed = false;  
    public float poison_timer = 0f;
    public float slow_timer = 0f;

    public int enemy_type;

    [SerializeField] private int scoreWorth;
    public Slider HPBarPrefab;
    public Slider HPbarObj;
    public Canvas world_canvas_prefab;
    public Canvas world_canvas;
    public Sprite[] circleSprites = new Sprite[4];
    private Sprite selectedSprite;
    public EnemyScript enemyScript;
    // Start is called before the first frame update
    void Start()
    {
        world_canvas = Instantiate(world_canvas_prefab, this.gameObject.transform);
        HPbarObj = Instantiate(HPBarPrefab, world_canvas.transform);
        enemyScript = GetComponent<EnemyScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // The bar is moved every frame to follow the enemy on screen.
        HPbarObj.transform.position = worldToUISpace(world_canvas, this.gameObject.transform.position);

        if (is_poisoned)
        {
            // Poison deals poison_damage for each 1/60 s, whatever the frame rate; type 0 takes it
            // twice.
            HitEnemy(poison_damage * Time.deltaTime * 60f);
            if (enemy_type == 0) {
                HitEnemy(poison_damage * Time.deltaTime * 60f);
            }
            // The default 10 second poison deals about 0.3 x 600 = 180 damage, or 360 for type 0.
            poison_timer += Time.deltaTime;
            // A new poison during poison does not reset poison_timer, so it still ends at the old
            // deadline.
            if (poison_timer >= poison_end_time)
            {
                is_poisoned = false;
                setColor();
                poison_timer = 0;
            }
        }

        // Being slowed also deals a small damage of 0.04 for each 1/60 s.
        if (is_slowed)
        {
            HitEnemy(0.04f * Time.deltaTime * 60f);
            slow_timer += Time.deltaTime;
            if (slow_timer >= slow_end_time)
            {
                is_slowed = false;
                setColor();
                slow_timer = 0;
                // Speed returns to walkSpeed, not to the speed the enemy had before the slow.
                enemyScript.myNavMeshAgent.speed = enemyScript.walkSpeed;
            }
        }

        if (health <= 0)
        {
            HPbarObj.transform.SetParent(this.gameObject.transform);
            FindObjectOfType<GameManagerScript>().AddScore(scoreWorth);
            Destroy(this.gameObject);

        }
    }

    /// <summary>
    /// Health can go below zero; the death check happens later in Update.
    /// </summary>
    public void HitEnemy(float damage)
    {
        health -= damage;
        HPbarObj.value = health;
    }

    public void ApplyPoison()
    {
        is_poisoned = true;
        setColor();
    }
    public void ApplySlow()
    {
        is_slowed = true;
        setColor();
        // Each slow multiplies the current speed again: a walkSpeed of 5 becomes 2, then 0.8 after
        // a second slow, while slow_timer keeps counting from the first.
        enemyScript.myNavMeshAgent.speed = enemyScript.myNavMeshAgent.speed*0.4f;
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "gas") {
            ApplyPoison();
        }
        if (other.gameObject.tag == "teeth") {
            // Type 2 takes teeth damage twice, 60 in all; type 1 likewise takes 140 from an
            // explosion.
            HitEnemy(30);
            if (enemy_type == 2) HitEnemy(30);
        }
        if (other.gameObject.tag == "water") {
            ApplySlow();
        }
        if (other.gameObject.tag == "explosion") {
            HitEnemy(70);
            if (enemy_type == 1) HitEnemy(70);
        }
        
    }

    public Vector3 worldToUISpace(Canvas parentCanvas, Vector3 worldPos)
 {
	//Convert the world for screen point so that it can be used with ScreenPointToLocalPointInRectangle function
	Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
	Vector2 movePos;

	//Convert the screenpoint to ui rectangle local point
    RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out movePos);
	//Convert the local point to world point
    return parentCanvas.transform.TransformPoint(movePos);
 }

 private void setColor()
 {
    // Both effects use sprite 3, poison alone uses 1, slow alone uses 2 and neither uses 0.
    if (is_poisoned && is_slowed )
    {
        selectedSprite = circleSprites[3];
    }
    else
    {
        if (is_poisoned)
        {
            selectedSprite = circleSprites[1];
        }

        if (is_slowed)
        {
            selectedSprite = circleSprites[2];
        }

        if (!is_poisoned && !is_slowed)
        {
            selectedSprite = circleSprites[0];
        }
    }

    // The icon is the first child of the bar's second child.
    this.HPbarObj.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = selectedSprite;
 }

}
