/*
 * Picks a sunny or heavy-rain scene at start by turning three objects on or off according to the
 * player's game mode. Campaign levels in a fixed list get rain. Random mode gets rain half the
 * time. Survival is always sunny. For any other mode nothing is toggled, and the objects keep the
 * state they were saved with in the scene.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour {

    [SerializeField] GameObject _sunnyDirectionalLight;
    [SerializeField] GameObject _heavyRain;
    [SerializeField] GameObject _heavyRainDirectionalLight;

	void Start () 
    {
        if (PlayerInfo.instance.gameMode == GameMode.eCampaign)
        {
            switch (PlayerInfo.instance.currentLevel)
            {
                // Only these campaign level numbers get rain; every other level gets the sunny
                // setup.
                case 7:
                case 9:
                case 11:
                case 13:
                case 15:
                case 17:
                case 20:
                case 23:
                case 24:
                case 26:
                case 28:
                case 29:
                case 1:
                case 4:
                    _sunnyDirectionalLight.SetActive(false);
                    _heavyRain.SetActive(true);
                    _heavyRainDirectionalLight.SetActive(true);
                    break;
                default:
                    _sunnyDirectionalLight.SetActive(true);
                    _heavyRain.SetActive(false);
                    _heavyRainDirectionalLight.SetActive(false);
                    break;
            }
        }
        else if (PlayerInfo.instance.gameMode == GameMode.eRandom)
        {
            // The integer Range excludes its upper bound, so values run from 1 to 100. The values
            // 1 to 50 mean sunny, giving an exact 50/50 split.
            int random = Random.Range(1, 101);
            if (random <= 50)
            {
                _sunnyDirectionalLight.SetActive(true);
                _heavyRain.SetActive(false);
                _heavyRainDirectionalLight.SetActive(false);
            }
            else
            {
                // Rain swaps in its own directional light in place of the sunny one, so exactly
                // one of the two lights is active.
                _sunnyDirectionalLight.SetActive(false);
                _heavyRain.SetActive(true);
                _heavyRainDirectionalLight.SetActive(true);
            }
        }
        else if (PlayerInfo.instance.gameMode == GameMode.eSurvival)
        {
            _sunnyDirectionalLight.SetActive(true);
            _heavyRain.SetActive(false);
            _heavyRainDirectionalLight.SetActive(false);
        }
	}
}
