using UnityEngine;

public static class JsonHelper
{
    // reads the {"Items": [...]} wrapper, as JsonUtility cannot read a top-level array
    public static T[] FromJson<T>(string json)
    {
        return JsonUtility.FromJson<Wrapper<T>>(json).Items;
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
