/*
 * Answer-choice button. SetParam shows the item's icon and localized name and records whether
 * choosing it is correct, which QuizPanel reads on press.
 */
using UnityEngine;

public class QuizSelectButton : MonoBehaviour
{
	[SerializeField] private ItemIconSprite icon;
	[SerializeField] private TextMeshHelper name;

	public QuizController.Answer Answer;

	public void SetParam(QuizController.Answer answer, ItemList  item)
	{
		icon.SetSprite(item);
		name.SetTextByKeyString(item.ToString(), true);

		Answer = answer;
	}
}
