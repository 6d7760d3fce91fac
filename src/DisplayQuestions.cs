/*
 * Builds a four-button answer keyboard for one question. The first four characters of the question
 * string are read as digits and shuffled across the buttons. Each button shows a random emoji from
 * that digit's sprite list. A click sends the digit and the shown sprite to
 * GameControl.CheckAnswer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisplayQuestions : MonoBehaviour
{
    public Text targetEmoji;
    public Button K0;
    public Button K1;
    public Button K2;
    public Button K3;
    public Questions aList;
    public EmojiList emojiList;

    List<int> answerKey = new List<int>();

    //Generates the answer keys and assigns the emojis to them.
    public int GenerateKeyboard(int index)
    {
        answerKey.Clear();
        // A question of "3152" gives 3, 1, 5, 2; a character that is not a digit fails TryParse
        // and gives 0, and a string shorter than four characters throws from Substring.
        int.TryParse(aList.questions[index].Substring(0, 1), out int valueAsInt);
        int.TryParse(aList.questions[index].Substring(1, 1), out int valueAsInt2);
        int.TryParse(aList.questions[index].Substring(2, 1), out int valueAsInt3);
        int.TryParse(aList.questions[index].Substring(3, 1), out int valueAsInt4);

        answerKey.Add(valueAsInt);
        answerKey.Add(valueAsInt2);
        answerKey.Add(valueAsInt3);
        answerKey.Add(valueAsInt4);

        ShuffleAnswers();
        K0.image.sprite = PickRandomEmoji(0, emojiList.images[answerKey[0]].emoji.Count);
        K1.image.sprite = PickRandomEmoji(1, emojiList.images[answerKey[1]].emoji.Count);
        K2.image.sprite = PickRandomEmoji(2, emojiList.images[answerKey[2]].emoji.Count);
        K3.image.sprite = PickRandomEmoji(3, emojiList.images[answerKey[3]].emoji.Count);

        // Old listeners are removed first so a button doesn't call CheckAnswer once for every
        // earlier question; the lambdas read answerKey when clicked, so the next GenerateKeyboard
        // changes what they report.
        K0.onClick.RemoveAllListeners();
        K1.onClick.RemoveAllListeners();
        K2.onClick.RemoveAllListeners();
        K3.onClick.RemoveAllListeners();
        K0.onClick.AddListener(() => { GameControl.instance.CheckAnswer(answerKey[0], K0.image.sprite); });
        K1.onClick.AddListener(() => { GameControl.instance.CheckAnswer(answerKey[1], K1.image.sprite); });
        K2.onClick.AddListener(() => { GameControl.instance.CheckAnswer(answerKey[2], K2.image.sprite); });
        K3.onClick.AddListener(() => { GameControl.instance.CheckAnswer(answerKey[3], K3.image.sprite); });

        // valueAsInt is read before shuffling, so it stays the first digit of the string whichever
        // button it ends up on.
        return valueAsInt;
    }

    /// <summary>
    /// Fisher–Yates: each slot swaps with a random slot from itself to the end (the int
    /// Random.Range excludes its upper bound), so every order of the four digits is equally likely.
    /// </summary>
    void ShuffleAnswers()
    {
        for (int i = 0; i < answerKey.Count; i++)
        {
            int temp = answerKey[i];
            int randomIndex = Random.Range(i, answerKey.Count);
            answerKey[i] = answerKey[randomIndex];
            answerKey[randomIndex] = temp;
        }
    }

    /// <summary>
    /// count is the length of that digit's list, so the index runs from 0 to count-1; an empty list
    /// throws.
    /// </summary>
    Sprite PickRandomEmoji(int key, int count)
    {
        return emojiList.images[answerKey[key]].emoji[Random.Range(0, count)];
    }
}
