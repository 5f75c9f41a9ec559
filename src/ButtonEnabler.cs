using UnityEngine;
using UnityEngine.UI;

public class ButtonEnabler : MonoBehaviour 					// задает доступность кнопкам (активны только пройденные уровни)
{
    public GameObject enabled;								// объект активной кнопки
    public GameObject disabled;								// объект неактивной кнопки
    GameObject text;										// текст об уровне под кнопкой

    void Start()
    {
        // Buttons "1" and "36" are laid out differently, so they skip the unlock check and the
        // child lookup. Level 1 is always available.
        if(gameObject.name!="1"&&gameObject.name!="36")										// если это не 1 и не 36 уровни (они уже отредактированные),
		{
			text=gameObject.transform.GetChild(2).gameObject;									// выбираем нужный текст из дочерних объектов
			int i = int.Parse(gameObject.name);													// конвертируем имя нового объекта

			// The unlock key is the previous level number followed by the world, e.g. level 5 in
			// world 2 reads key "42". A missing key returns 0, so the button stays locked.
			if(PlayerPrefs.GetInt((i-1).ToString()+GameLevelProgress.currWorld)==1)				// смотрим проходили ли предыдущий уровень!
			{
				gameObject.GetComponent<Button>().interactable = true;								// делаем кнопку доступной, если комп помнит, что предыдущий уровень пройден
				enabled.SetActive(true);															// изображение кнопки активное
				text.SetActive(true);																// номер активен
				disabled.SetActive(false);															// изображение с замком не показывается
			}
			else
			{
				enabled.SetActive(false);															// то же самое, но теперь кнопка не достпуна
				disabled.SetActive(true);
				text.SetActive(false);
			}
		}
    }

    void Update()
	{
		// Button names must parse as integers, or int.Parse throws every frame.
		if(MenuNavigate.currLevelSelected==int.Parse(gameObject.name))
		{
			// The number text sits at a different child index on the two special buttons, so each
			// layout needs its own branch.
			if(gameObject.name=="1")						// то же самое, только красит текст в красный при выделении кнопки
				transform.GetChild(1).GetComponent<Text>().color=Color.red;
			else if(gameObject.name=="36")
                transform.GetChild(0).GetComponent<Text>().color=Color.red;
			else
				transform.GetChild(2).GetComponent<Text>().color=Color.red;
		}
		else
		{
			if(gameObject.name=="1")
				transform.GetChild(1).GetComponent<Text>().color=Color.white;
			else if(gameObject.name=="36")
                transform.GetChild(0).GetComponent<Text>().color=Color.white;
			else
				transform.GetChild(2).GetComponent<Text>().color=Color.white;
		}
	}

}
