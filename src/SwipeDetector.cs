using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Player controller: handles jump, drop and strike input, health, scoring and the game-over
/// screen.
/// </summary>
public class SwipeDetector : MonoBehaviour
{
    public bool detectSwipeOnlyAfterRelease = true;
    private Vector2 fingerDown;
    private Vector2 fingerUp;
    public bool hoppe, slå, falle, grounded, mistetLiv;
    private Animator anim;
    public float hoppeSpeed,slåCD,NesteSlå, Poengsum, Highscore, pengelager, time;
    public float SWIPE_THRESHOLD = 200f;
    public GameObject Gameover;

    public Text score;
    public Text health_text;
    public Text scoreEnd,highscoreEnd,coinsEnd,coinruntxt;

    private BoxCollider2D Hitbox;
    private Rigidbody2D kropp;
    public Image flashrod;
    public int health,coins,scoremultitid,upgradC,bonus,upgradSCD,coinrun;
    private Color hit;
    private int Hit = Animator.StringToHash("Hit");
    // Start is called before the first frame update
    void Start()
    {
        time = PlayerPrefs.GetFloat("Time", 0);
        upgradSCD = PlayerPrefs.GetInt("upgradSCD", 0);
        upgradC = PlayerPrefs.GetInt("upgradC", 0);
        scoremultitid = PlayerPrefs.GetInt("upgradTT", 0);
        Highscore = PlayerPrefs.GetFloat("Highscorekey", 0);
        coins = PlayerPrefs.GetInt("coins", 0);
        Gameover.SetActive(false);
        Poengsum = 0;
        grounded = true;
        // Each upgradSCD level adds one life to the base of 3.
        health = 3 + upgradSCD;
        anim = gameObject.GetComponent<Animator>();
        Hitbox = gameObject.GetComponent<BoxCollider2D>();
        kropp = GetComponent<Rigidbody2D>();
        slåCD = 0.7f;
        NesteSlå = 0;

    }
    /// <summary>
    /// Converts score to coins: one coin per full 15 points, plus a bonus coin whenever upgradC
    /// levels accumulate to 5. With score 50 and upgradC 2 that is three coins, and the bonus
    /// reaches 6 on the third, giving one extra: four coins.
    /// </summary>
    void regncoins()
    {
        pengelager = Poengsum;
        while (pengelager >= 15)
        {
            coins++;
            coinrun++;
            bonus += upgradC;
            if (bonus >= 5)
            {
                coinrun++;
                coins++;
                bonus -= 5;

            }
            pengelager -= 15;
        }
            PlayerPrefs.SetInt("coins", coins);
        
    }
    public void Slåknapp()
    {
        slå = true;
    }
    public void HoppeKnapp()
    {
        hoppe = true;
    }
    // Update is called once per frame
    void Update()
    {
        // Keeps the menu's ad cooldown running during play through the shared "Time" key.
        PlayerPrefs.SetFloat("Time", time);
        if (time >= 0)
        {
            time -= Time.deltaTime;
        }
        health_text.text = "health:" + health.ToString();
        score.text = ((int)Poengsum).ToString();
        // Score rate per second scales with timeScale through deltaTime; each upgradTT level adds a
        // quarter of the base rate. At level 4 it is 0.72 + 0.72 = 1.44 a second (0.024 a frame at 60).
        Poengsum = Poengsum + 0.72f * Time.deltaTime + 0.18f * Time.deltaTime * scoremultitid;
        if (mistetLiv)
        {
            
            Color farge = flashrod.color;
            // Flash rises by 0.05 per frame up to 0.6 alpha, then fades back at the same step.
            if (farge.a < 0.6f)
            {
                farge.a = farge.a + 0.05f;
                flashrod.color = farge;
            }
            if (farge.a >= 0.6f)
            {
                mistetLiv = false;
            }
        }
        else
        {
            Color farge = flashrod.color;
            if (farge.a > 0)
            {
                farge.a = farge.a - 0.05f;
                flashrod.color = farge;
            }
        }

        if (health <= 0)
        {
            // Freezing time stops scoring and movement while the game-over screen is shown.
            Time.timeScale = 0;
            regncoins();
            if(Poengsum > Highscore)
            {
                Highscore = Poengsum;
                PlayerPrefs.SetFloat("Highscorekey", Highscore);
            }
            highscoreEnd.text = ((int)Highscore).ToString();
            scoreEnd.text = ((int)Poengsum).ToString();
            coinsEnd.text = "Total: " + coins.ToString();
            coinruntxt.text = "Coins: +" + coinrun.ToString();
            Gameover.SetActive(true);
            // Lifting health above 0 makes this block run only once, so coins are not added again
            // on later frames.
            health += 1;
        }
        if (hoppe && grounded)
        {
            kropp.velocity = new Vector2(0,31.5f);
            kropp.gravityScale = 9.81f;
            hoppe = false;
            grounded = false;
        }
        if (falle && grounded == false)
        {
            kropp.velocity = new Vector2(0, -31.5f);
            kropp.gravityScale = 9.81f;
            falle = false;
        }

        // Acts as the ground: clamps the player, stops falling and allows the next jump.
        if (transform.localPosition.y <= -2.2)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, -2.19f, transform.localPosition.z);
            kropp.gravityScale = 0;
            kropp.velocity = new Vector2(0, 0);
            grounded = true;
        }
        if (slå && Time.time > NesteSlå)
        {
            anim.SetTrigger(Hit);
            slå = false;
            // The cooldown is divided by timeScale; at timeScale 0 this divides by zero and gives
            // infinity.
            NesteSlå = Time.time + slåCD * (1 / Time.timeScale);
           
        }

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                fingerUp = touch.position;
                fingerDown = touch.position;
            }
            //Detects Swipe while finger is still moving on screen
            if (touch.phase == TouchPhase.Moved)
            {
                if (!detectSwipeOnlyAfterRelease)
                {
                    fingerDown = touch.position;
                    checkSwipe();
                }
            }
            
            //Detects swipe after finger is released from screen
            if (touch.phase == TouchPhase.Ended)
            {
                fingerDown = touch.position;
                checkSwipe();
            }
        }
    }

    /// <summary>
    /// Vertical swipes longer than SWIPE_THRESHOLD pixels trigger a jump when upward and a drop
    /// when downward; horizontal movement is ignored.
    /// </summary>
    void checkSwipe()
    {

        if (verticalMove() > SWIPE_THRESHOLD)
        {
            if (fingerDown.y - fingerUp.y > 0)
            {
               
                hoppe = true;
            }
            else if (fingerDown.y - fingerUp.y < 0)
            {
                
                falle = true;
            }
           
        }
        
        float verticalMove()
        {
            return Mathf.Abs(fingerDown.y - fingerUp.y);
        }
        
    }
}
