/*
 * Shared static helpers for timing code, shuffling arrays, gathering components, testing for
 * physics overlaps, and reading and writing XML or BinaryFormatter data. The stopwatch is a single
 * static instance, so StartPerformanceTest and EndPerformanceTest must be paired and cannot nest.
 * The binary helpers catch and log every exception, and a failed binary read returns null. The XML
 * helpers let exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;
using System.Diagnostics;

public static class Utility
{
    static Stopwatch watch = new Stopwatch();

    public static void StartPerformanceTest()
    {
        watch.Start();
    }

    public static void EndPerformanceTest()
    {
        watch.Stop();
        UnityEngine.Debug.Log(watch.ElapsedMilliseconds);
        watch.Reset();
    }

    public static void SwapArrayElements<T>(T[] array, int i, int j)
    {
        T temp = array[i];
        array[i] = array[j];
        array[j] = temp;
    }

    public static void ShuffleArray<T>(T[] array)
    {
        // This is a Fisher-Yates shuffle. Each pass swaps slot i-1 with a random index from 0 to
        // i-1, since integer Random.Range excludes its upper bound. For 3 elements, slot 2 draws
        // from 0-2, then slot 1 draws from 0-1.
        for (int i = array.Length; i > 1; i--)
        {
            SwapArrayElements(array, UnityEngine.Random.Range(0, i), i - 1);
        }
    }

    public static T[] GetComponentsFromGameObjects<T>(GameObject[] gameObjects) where T : UnityEngine.Component
    {
        T[] components = new T[gameObjects.Length];
        for (int i = 0; i < gameObjects.Length; i++)
        {
            // An object without a T leaves a null entry, so the result always matches the input
            // length.
            components[i] = gameObjects[i].GetComponent<T>();
        }
        return components;
    }

    public static T[] GetComponentsInChildrenOnly<T>(GameObject gameObject) where T: UnityEngine.Component
    {
        List<T> components = new List<T>();
        // Iterating the transform visits only direct children, not the object itself or deeper
        // descendants.
        foreach (Transform child in gameObject.transform)
        {
            T component = child.GetComponent<T>();
            if (component != null)
                components.Add(component);
        }

        return components.ToArray();
    }

    public static bool IsColliding(Vector2 position, float distance)
    {
        Collider2D[] overlaps = Physics2D.OverlapCircleAll(position, distance);
        // Any collider in the circle counts, including one on the object at that position.
        if (overlaps != null && overlaps.Length > 0)
        {
            return true;
        }
        return false;
    }

    public static void Serialize<T>(string path, T data)
    {
        using FileStream stream = new FileStream(path, FileMode.Create);
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        serializer.Serialize(stream, data);

        stream.Close();
    }

    public static T Deserialize<T>(string path)
    {
        using FileStream stream = new FileStream(path, FileMode.Open);

        XmlSerializer serializer = new XmlSerializer(typeof(T));
        T obj = (T)serializer.Deserialize(stream);

        stream.Close();

        return obj;
    }

    public static T Deserialize<T>(TextAsset textAsset)
    {
        StringReader stream = new StringReader(textAsset.text);

        XmlSerializer serializer = new XmlSerializer(typeof(T));
        T obj = (T)serializer.Deserialize(stream);

        stream.Close();

        return obj;
    }

    public static void SerializeToBinary<T>(string path, T data)
    {
        try
        {
            using FileStream stream = new FileStream(path, FileMode.Create);
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            
            binaryFormatter.Serialize(stream, data);
            
            stream.Close();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e);
        }
    }

    public static void ConvertToBinary(string inputPath, string outputPath)
    {
        using FileStream stream = new FileStream(inputPath, FileMode.Open);
        using FileStream binaryStream = new FileStream(outputPath, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(binaryStream);

        // ReadByte returns an int, so Write(int) stores four bytes for each input byte. A 10-byte
        // file gives 40 bytes.
        for (int i = 0; i < stream.Length; i++)
        {
            writer.Write(stream.ReadByte());
        }

        stream.Close();
        binaryStream.Close();
        writer.Close();
    }

    public static T DeserializeBinary<T>(string path) where T : class
    {
        try
        {
            using FileStream stream = new FileStream(path, FileMode.Open);
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            T obj = (T)binaryFormatter.Deserialize(stream);
            
            stream.Close();

            return obj;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e);
            return null;
        }
    }
}
