/*
 * Spawns a randomly chosen piece prefab at this object's position, turned 90 degrees about z, and
 * shows its preview image through UIManager. A preview piece starts inactive with its
 * GameObjectController disabled, and go holds it until ActivatePreview switches both on. isFlag
 * and scriptFlag gate those two steps, so each runs once per setting. It also spawns particle
 * effects and removes each one after 0.4 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpawningGameObject : MonoBehaviour
{
    public static SpawningGameObject instance;
    [HideInInspector]
    public GameObject go;
    public bool isFlag;
    public bool scriptFlag;

    public float sizeCube;
    GameObjectController gameObjectScript;
    public GameObject _part;

    private Coroutine coroutine;
    public GameObject[] _object;
    private void Awake()
    {
        if(instance==null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Makes the next preview piece, once for each time isFlag is set. Clearing isFlag stops further
    /// calls from spawning more.
    /// </summary>
    public void SpawnPreview()
    {
        if(isFlag)
        {
            RandomSpawning(false);
            isFlag = false;
        }
    }
    public void ActivatePreview()
    {
        if(scriptFlag)
        {
            gameObjectScript = go.GetComponent<GameObjectController>();
            go.SetActive(true);
            gameObjectScript.enabled = true;

            scriptFlag = false;
        }
      
    }
    public void RandomSpawning(bool active)
    {
        // The integer Random.Range excludes its upper bound, so index runs from 0 to Length-1, and
        // _object needs at least one prefab.
        int index = Random.Range(0, _object.Length);
       go= Instantiate(_object[index], transform.position, Quaternion.Euler(0,0,90));
       gameObjectScript = go.GetComponent<GameObjectController>();
        go.SetActive(active);
        gameObjectScript.enabled = active;
        UIManager.instance.DisplayPredict(gameObjectScript.displayImg);

    }
    public void InstantiateParticle(Vector3 pos, Quaternion rotate)
    {
        GameObject particle = Instantiate(_part, pos, rotate);
        StartCoroutine(DestroyOB(particle));
    }
    IEnumerator DestroyOB(GameObject particle)
    {
        yield return new WaitForSeconds(0.4f);
        Destroy(particle);
    }
    IEnumerator Delay(float v, System.Action action)
    {
        yield return new WaitForSeconds(v);
        print("a");
        action();
    }
    private void Start()
    {
        // Time.timeScale persists across scene loads, so setting it to 1 here clears a pause set
        // earlier.
        Time.timeScale = 1;
    }
}
