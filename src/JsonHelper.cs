using UnityEngine;

public static class JsonHelper
{
    // reads the {"Items": [...]} wrapper, as JsonUtility cannot read a top-level array
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
