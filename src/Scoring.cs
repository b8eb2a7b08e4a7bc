/*
 * Submits a score to a web highscore service and appends the top five results to a UI Text,
 * marking the player's own entry. StartScores launches the SubmitScore coroutine, which tags the
 * score with a random name, sends one GET request, parses the reply and sorts it with
 * CompareStrings before writing lines. Update also quits on Escape and reloads the active scene on
 * R.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;

public class Scoring : MonoBehaviour
{
    public string highscoresUrl = "http://easyhighscores.com/api/addreturn/YOUR_API_KEY/";

    [System.Serializable]
    public class Score {
        public string id;
        public string name;
        public string score;
    }

    void Start()
    {
        
    }

    void Update()
    {
        if(Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
        if(Input.GetKey(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    public void StartScores(float score, Text highscores)
    {
        StartCoroutine(SubmitScore(score, highscores));
    }

    IEnumerator SubmitScore(float score, Text highscores)
    {
        string webString = highscoresUrl;
        // Dashes become dots so the only dash in the URL is the one separating the score from the
        // name.
        string tempName = System.Guid.NewGuid().ToString().Replace('-', '.'); //fix . --> - bug with URL

        //begin formatting url
        webString += score;
        webString += "-";
        webString += tempName;

        //post highscore, then get list
        using UnityWebRequest www = UnityWebRequest.Get(webString);
        yield return www.SendWebRequest();

        if(www.isNetworkError || www.isHttpError) { //connection or HTTP error
            Debug.Log(www.error);
        }
        else { //connected successfully
            // The reply text is wrapped under an Items key before it is handed to
            // JsonHelper.FromJson.
            string jsonResult = "{\"Items\":" + www.downloadHandler.text + "}";
            Score[] scores = JsonHelper.FromJson<Score>(jsonResult);

            //sort them (cause they actually don't do that automatically)
            Array.Sort(scores, CompareStrings);

            int display = 5;
            int count = 0;
            bool onBoard = false;

            foreach (Score s in scores) {
                count += 1;
                // count rises before the check, so exactly the first five sorted entries are
                // written.
                if(count > display) { break; } //only display # needed
                if(s.name == tempName) { //it's us
                    highscores.text += "\n" + s.score + "  <-- You!";
                    onBoard = true;
                }
                else {
                    highscores.text += "\n" + s.score;
                }
            }

            //if not on there, add it now
            if(!onBoard) {
                highscores.text += "\n...";
                highscores.text += "\n" + score + "  <-- You!";
            }
        }

    }

    int CompareStrings(Score s1, Score s2)
    {
        float a = 0, b = 0;
        // TryParse leaves 0 on failure, so unparsable scores sort as zero; a higher value returns
        // -1 and comes first, for example "12" before "7.5".
        float.TryParse(s1.score, out a);
        float.TryParse(s2.score, out b);

        if(a > b) { return -1; }
        else if(a < b) { return 1; }
        else { return 0; }
    }

}
