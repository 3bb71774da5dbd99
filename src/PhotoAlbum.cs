/*
 * Holds a capacity-limited list of photos together with the player's money and running counters
 * for photos taken, sold and deleted, money earned and the highest score. Add enforces the
 * capacity. Selling and deleting both go through the photos' file deletion and keep the counters
 * consistent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PhotoAlbum
{
    public int cap;
    /// <summary>
    /// SerializeField lets Unity serialization include the private backing field that the Money
    /// property exposes.
    /// </summary>
    [SerializeField] private int money;
    public List<PhotoObject> photos = new List<PhotoObject>(0);
    public int newMoneyEarned = 0;
    public int newPhotosTaken = 0;
    public int newPhotosSold = 0;
    public int newPhotosDeleted = 0;
    public int highestScore = 0;
    
    public PhotoAlbum(int capacity)
    {
        cap = capacity;
    }

    public int Money
    {
        get => money;
        set => money = value;
    }

    /// <summary>
    /// Returns false without changing anything when the album is full; otherwise records the photo,
    /// raises highestScore if needed and counts it as taken.
    /// </summary>
    public bool Add(PhotoObject photo)
    {
        if (photos.Count < cap)
        {
            photos.Add(photo);
            highestScore = Math.Max(photo.score, highestScore);
            newPhotosTaken += 1;
            return true;
        }

        return false;
    }

    public bool DeletePhoto(PhotoObject photo)
    {
        if (photos.Contains(photo))
        {
            newPhotosDeleted += 1;
            photo.Delete();
            photos.Remove(photo);
            return true;
        }

        return false;
    }

    /// <summary>
    /// The decrement cancels the one DeletePhoto adds, so a sale counts as sold but not deleted.
    /// For example, with 2 deleted, selling a score-40 photo leaves deleted at 2, raises sold by 1
    /// and adds 40 to both money and money earned.
    /// </summary>
    public bool SellPhoto(PhotoObject photo)
    {
        newPhotosSold += 1;
        newPhotosDeleted -= 1;
        Money += photo.score;
        newMoneyEarned += photo.score;
        return DeletePhoto(photo);
    }

    public void EditCapacity(int newCapacity)
    {
        // Capacity is clamped to at least 1, so 0 or a negative value becomes 1. Lowering it below
        // the photo count removes no photos; IsFull uses >= and so reports full.
        cap = Math.Max(newCapacity, 1);
    }

    public bool IsFull()
    {
        return photos.Count >= cap;
    }

    public void DeleteAll()
    {
        // Photos are removed with Clear after the loop, because removing from the list inside the
        // foreach would throw.
        foreach (PhotoObject photo in photos)
        {
            photo.Delete();
            newPhotosDeleted += 1;
        }
        photos.Clear();
    }

    /// <summary>
    /// Unlike SellPhoto, this adds no deleted counts, only sold counts and money.
    /// </summary>
    public void SellAll()
    {
        foreach (PhotoObject photo in photos)
        {
            Money += photo.score;
            photo.Delete();
            newPhotosSold += 1;
            newMoneyEarned += photo.score;
        }
        photos.Clear();
    }
}
