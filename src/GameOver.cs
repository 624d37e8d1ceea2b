/*
 * A component that holds a GameController reference and has no logic of its own.
 */
using Random = System.Random;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    public GameController GameC;

}
