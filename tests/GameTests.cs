using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static GameTests()
    {
        Host.Register();
    }

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Engine.Said.Clear();
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frames(3);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    static GameObject[] Enemies => Engine.Objects.Where(o => o.CompareTag("Enemies") || o.CompareTag("Enemies2")).ToArray();

    static string Text(string name) => Engine.Objects.First(o => o.name == name).GetComponent<TMP_Text>().text;

    [Fact]
    public void PlayFromTheMenuStartsTheGame()
    {
        Load("MainMenu");
        Object.FindObjectOfType<MenuLogic>().Play();
        Frames(3);
        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Assert.Equal("0", Text("ScoreText"));
        Assert.True(Assert.Single(Enemies).transform.position.y > Camera.main.orthographicSize);
    }
}
