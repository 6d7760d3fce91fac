using UnityEngine;

public class GameControl : MonoBehaviour
{
    public static GameControl instance;
    public bool gameOver;
    public bool carCrashed;
    public int score;
    public DisplayQuestions displayQuestions;

    int question;
    int rightAnswer;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        rightAnswer = displayQuestions.GenerateKeyboard(question);
    }

    /// <summary>
    /// A right answer scores and brings the next question, the first again after the last; a wrong
    /// one changes nothing.
    /// </summary>
    public void CheckAnswer(int answer, Sprite emoji)
    {
        if (answer != rightAnswer)
        {
            return;
        }
        score++;
        question = (question + 1) % displayQuestions.aList.questions.Count;
        rightAnswer = displayQuestions.GenerateKeyboard(question);
    }

    public void CarCrashed()
    {
        gameOver = true;
        if (score > LocalSave.instance.highScore)
        {
            LocalSave.instance.highScore = score;
            SaveLoad.Save(LocalSave.instance, MainMenu.saveFile);
        }
    }
}
