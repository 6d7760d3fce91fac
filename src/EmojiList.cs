/*
 * Asset that holds one sprite list per answer digit; images[i] holds the emoji variants shown for
 * digit i.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "SO/emojiList")]
public class EmojiList : ScriptableObject
{
    public List<ListWrapper> images = new List<ListWrapper>();
}

[System.Serializable]
public class ListWrapper
{
    public List<Sprite> emoji;
}
