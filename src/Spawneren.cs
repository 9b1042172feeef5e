/*
 * Spawns obstacles on two independent timers. Every 4.1 seconds it picks an air spawn, and every
 * 2.7 seconds a ground spawn plus a possible arrow. The timer methods only set the flags luft, bak
 * and pil, and the next Update call builds the clone for each nonzero flag at fixed local
 * positions and clears it. After an arrow, the next ground tick is skipped.
 */
using UnityEngine;

public class Spawneren : MonoBehaviour
{
    GameObject klonepil;
    GameObject kloneKRYSS;
    GameObject klonekatt;
    GameObject kloneStein;
    GameObject kloneSnillfugl;
    GameObject kloneSlemfugl;
    /// <summary>
    /// A value of 0 means nothing is pending. luft 1-2 spawns Snillfugl and 3 spawns Slemfugl, bak
    /// 1 spawns katt and 2 spawns Stein, and pil 1 spawns arrow plus KRYSS.
    /// </summary>
    private int bak, luft, test,pil;
    /// <summary>
    /// The buffers start at 0, so both spawners fire on the first frame.
    /// </summary>
    private float spawntidbakke = 2.7f, bufferluft, bufferbakke, spawntidluft = 4.1f;
    public GameObject arrow;
    public GameObject KRYSS;
    public GameObject katt;
    public GameObject Stein;
    public GameObject Snillfugl;
    public GameObject Slemfugl;
    /// <summary>
    /// Set when an arrow spawns, so the next spawnerbakke call only clears it and leaves a gap on
    /// the ground.
    /// </summary>
    bool pilpåneste;
    // Start is called before the first frame update
    void Start()
    {
        bak = 0;
        luft = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // On average two of three air spawns use Snillfugl, since luft is 1, 2 or 3.
        if(luft==1 | luft == 2) {
        // Each clone is parented to this object's parent, so the local positions below are
        // relative to that parent.
        kloneSnillfugl = Instantiate(Snillfugl, transform.localPosition, transform.localRotation,transform.parent);
        kloneSnillfugl.transform.localPosition = new Vector3(10.26f,2.2f,4.6f);
        luft = 0;
        }

        if(luft==3) {
        kloneSlemfugl = Instantiate(Slemfugl, transform.localPosition, transform.localRotation,transform.parent);
        kloneSlemfugl.transform.localPosition = new Vector3(10.26f,2.2f,4.6f);
        luft = 0;
        }

        if (bak == 2) {
        kloneStein = Instantiate(Stein, transform.localPosition, transform.localRotation, transform.parent);
        kloneStein.transform.localPosition = new Vector3(11.61f,-2.584f,2.72f);
        bak = 0;
        }

        if (bak == 1) {
        klonekatt = Instantiate(katt, transform.localPosition, transform.localRotation, transform.parent);
        klonekatt.transform.localPosition = new Vector3(12.09f,-2.6f,0.51f);
        bak = 0;
        }

        // pil is 1 in about one of three ground ticks.
        if (pil == 1) {
            pilpåneste = true;
            klonepil = Instantiate(arrow, transform.localPosition, Quaternion.Euler(0, 0, 91.16f), transform.parent);
            klonepil.transform.localPosition = new Vector3(11.01f, -1.78f, 5f);
            kloneKRYSS = Instantiate(KRYSS, new Vector3(11.01f, -1.78f, -3.5f), transform.localRotation, transform.parent);

            pil = 0;
        }
        
        
        

        // The next time is set from the current time, so a slow frame delays the rest of the
        // schedule.
        if (Time.time > bufferluft ) {
            spawnerluft();
            bufferluft = spawntidluft + Time.time;
        }
        if (Time.time > bufferbakke ){
            spawnerbakke();
            bufferbakke = spawntidbakke + Time.time;

        }
    }
    

    

    public void spawnerluft(){
        // The integer Random.Range excludes its upper bound, so this gives 1 to 3.
        luft = Random.Range(1,4);

    }

    public void spawnerbakke(){
        if (pilpåneste == false)
        {
            // bak gets 1 or 2, so every ground tick that is not skipped spawns katt or Stein.
            bak = Random.Range(1, 3);
            pil = Random.Range(1, 4);
        }
        else
        {
            pilpåneste = false;
        }
        
    }
   
}
