/*
 * Handles the player's trigger hits. Touching a Cube while the game runs ends it through
 * CirleGenerator.GameOver, turns on the first child, removes three named particle systems and
 * hides this mesh. Touching a Diamond swaps its sprite, adds to the run and saved coin counts,
 * moves it ahead through DiamondS and shows acd for 0.2 seconds.
 */
using UnityEngine;

public class ColliderA : MonoBehaviour
{
    public Sprite Sa;
    public Sprite Sb;
    public Sprite Sc;
    public Sprite Sd;
    public Sprite Se;
    public GameObject acd;

    
    void Start ()
	{
        // Hidden until the first pickup.
        acd.SetActive(false);
	
	}



    void OnTriggerEnter(Collider other)

    {
        if (other.gameObject.tag == "Cube")
        {
            // After a crash timeScale is 0.99, so further Cube contacts do nothing.
            if (Time.timeScale == 1)
            {
                transform.GetChild(0).transform.gameObject.SetActive(true);

                CirleGenerator.Instance.GameOver();

                Destroy(GameObject.Find("Particle System"));
                Destroy(GameObject.Find("Particle System (1)"));
                Destroy(GameObject.Find("Particle System (2)"));

                GetComponent<MeshRenderer>().enabled = false;
                Time.timeScale = 0.99f;

            }
        }

        if (other.gameObject.tag == "Diamond")
            if (Time.timeScale == 1)
            {
                // tr runs from 1 to 5, one value per sprite.
                int tr = Random.Range(1, 6);
                if (tr == 1)
                {
                    other.gameObject.GetComponent<SpriteRenderer>().sprite = Sa;
                }
                if (tr == 2)
                {
                    other.gameObject.GetComponent<SpriteRenderer>().sprite = Sb;
                }
                if (tr == 3)
                {
                    other.gameObject.GetComponent<SpriteRenderer>().sprite = Sc;
                }
                if (tr == 4)
                {
                    other.gameObject.GetComponent<SpriteRenderer>().sprite = Sd;
                }
                if (tr == 5)
                {
                    other.gameObject.GetComponent<SpriteRenderer>().sprite = Se;
                }
                CirleGenerator.currdiamonds++;
                PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 1);
                CirleGenerator.Instance.DiamondS();
                CirleGenerator.Instance.DiamondSSound();
                // This only schedules the hide, so turning acd on afterwards still leaves it
                // visible for 0.2 s.
                Invoke("acdOFF",0.2f);
                acd.SetActive(true);



            }



    }

    public void acdOFF()
    {
        acd.SetActive(false);

    }



}
