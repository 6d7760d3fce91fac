// Stand-in for the Firebase database SDK: GameData.cs imports this namespace but calls nothing in it.
namespace Firebase.Database { }
