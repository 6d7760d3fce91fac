using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "SO/questions")]
public class Questions : ScriptableObject
{
    /// <summary>
    /// Each question starts with four digits that index EmojiList.images; the first is the right
    /// answer.
    /// </summary>
    public List<string> questions = new List<string>();
}
