/*
 * Loads the scene whose build index is set in indexToLoad whenever LoaderThing is called.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MenuText : MonoBehaviour
{
public int indexToLoad;
    // Start is called before the first frame update
    void Start()
    {

    }

   public void LoaderThing()
   {
       SceneManager.LoadScene(indexToLoad);
   }

    // Update is called once per frame
    void Update()
    {
        
    }
}
