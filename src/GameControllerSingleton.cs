/*
 * Declares an empty class whose behaviour comes only from its generic Singleton base.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameControllerSingleton : Singleton<GameControllerSingleton>
{

}
