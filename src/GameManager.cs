/*
 * A scene-level coordinator that keeps a static instance, tracks live enemy tanks, and shows the
 * win or game-over menu 1.5 s after the triggering event. The win path starts when the enemy list
 * empties. Game over sets the shared flag at once and cancels a pending win, so a loss inside the
 * win delay takes priority. It also reloads the current scene, relays health to the menu and
 * spawns ragdolls. Awake preloads explosion prefabs from Resources.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public GameObject prefabEffectDead;
    public GameObject prefabEffectNormalDamage;
    public GameObject prefabEffectExplosionDamage;

    public StickmanRagdoll prefabStickmanRagdoll;

	public static GameManager instance;

    public static HeroTank hero;

    public List<BaseTank> enemies = new List<BaseTank>();
	
    bool isShowWinGameOverMenu;

    MenuInGame menuInGame;
    
	void Awake () {

		instance = this;
        menuInGame = FindObjectOfType<MenuInGame>();

        // The results are discarded, so these calls only load the assets ahead of their first use.
        Resources.Load("Prefabs/ExplosionCurveBullet");
        Resources.Load("Prefabs/ExplosionMine");
        Resources.Load("Prefabs/Explosions/PopadanieObichnoe");
        Resources.Load("Prefabs/Explosions/PopadanieVzrivchastoe");
        Resources.Load("Prefabs/Explosions/TankDestroy");

	}

    public void Restart()
    {
		int currentLevel = SceneManager.GetActiveScene().buildIndex;
		SceneManager.LoadScene(currentLevel);
    }

    public void StartShowWin()
    {
        if (isShowWinGameOverMenu)
        {
            return;
        }

        // The flag is set only when EndShowWin runs, so StartShowGameOver during this 1.5 s wait
        // can still cancel the win.
        Invoke("EndShowWin", 1.5f);
    }

    public void EndShowWin()
    {
        isShowWinGameOverMenu = true;

        if (menuInGame)
        {
            menuInGame.Win();
        }
    }

    public void IncreaseEnemyTanks(BaseTank enemy)
    {
        enemies.Add(enemy);
    }

    public void DecreaseEnemyTanks(BaseTank enemy)
    {
		enemies.Remove (enemy);

        // Removing an enemy not in the list leaves the count unchanged, so an already-empty list
        // starts the win path again.
        if (enemies.Count <= 0)
        {
            StartShowWin();
        }
    }

    public void StartShowGameOver()
    {
        if (isShowWinGameOverMenu)
        {
            return;
        }

        isShowWinGameOverMenu = true;

        CancelInvoke("EndShowWin");
        Invoke("EndShowGameOver", 1.5f);
    }

    public void EndShowGameOver()
    {
        isShowWinGameOverMenu = true;

        if (menuInGame)
        {
            menuInGame.GameOver();
        }
    }

    public void RefreshHealthBar(float percentage)
    {
        if (menuInGame)
        {
            menuInGame.RefreshHealthBar(percentage);
        }
    }

    public void AddStickmanRagdoll(Vector3 pos)
    {
		// The ragdoll spawns one unit above the given point.
		pos.y += 1;
        Instantiate(prefabStickmanRagdoll, pos, Quaternion.identity);
    }

}
