/*
 * On start, finds every object tagged Player and applies per-character movement speed and drag
 * overrides from settings assets. It uses one set when exactly one player exists and two sets
 * otherwise. Each override applies only when its asset does not ask to keep the prefab value.
 */
using UnityEngine;

public class PlayerSettingsController : MonoBehaviour {

    public PlayerSettingsScriptable singleplayerJim;
    public PlayerSettingsScriptable multiplayerJim;
    public PlayerSettingsScriptable multiplayerJoe;

    private enum GameType { SP, MP};

    private GameType gameType;

    private GameObject[] players;

	void Start () {
        players = GameObject.FindGameObjectsWithTag("Player");
        // Any count other than one, including zero, yields MP, since Length + 1 > 1 holds for
        // every non-negative length.
        if (players.Length == 1)
        {
            gameType = GameType.SP;
        }
        else if (players.Length + 1 > 1)
        {
            gameType = GameType.MP;
        }

        switch (gameType)
        {
            case GameType.SP:
                if(singleplayerJim == null)
                {
                    // A missing settings asset leaves every player with its prefab values.
                    return;
                }
                setProperties(PlayerColorEnum.JIM, singleplayerJim);
            break;
            case GameType.MP:
                if (multiplayerJim == null || multiplayerJoe == null)
                {
                    return;
                }
                setProperties(PlayerColorEnum.JIM, multiplayerJim);
                setProperties(PlayerColorEnum.JOE, multiplayerJoe);
            break;

        }


    }

    private void setProperties(PlayerColorEnum player, PlayerSettingsScriptable settings)
    {
        // Only the first player whose identification matches is changed; the return inside the
        // loop skips any later match.
        foreach(GameObject p in players)
        {

            if (p.GetComponent<PlayerIdentification>().playerType == player)
            {
                Rigidbody2D rb = p.GetComponent<Rigidbody2D>();

                if (!settings.usePrefabMovementSpeed)
                {
                    p.GetComponent<PlayerMovement>().MovementSpeed = settings.movementSpeed;
                }

                if (!settings.usePrefabLinearDrag)
                {
                    rb.drag = settings.linearDrag;
                }

                return;
            }

        }
    }
}
