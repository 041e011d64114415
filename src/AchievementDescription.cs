using System;
using UnityEngine;

/// <summary>
/// Fixed achievement data with a predicate and unlock status; only UpdateTrophyData and Unlock
/// change the status.
/// </summary>
public class AchievementDescription
{
    public AchievementDescription(int id, string name, string description, string description_Done, Predicate<object> isFulfilled, bool endLevelAchievement)
    {
        Id = id;
        IsFulfilled = isFulfilled;
        EndLevelAchievement = endLevelAchievement;

        //set the name and descriptions
        Name = name;
        Description = description;
        DescriptionDone = description_Done;
    }

    /// <summary>
    /// Gets the identifier of this achievement.
    /// </summary>
    /// <value>
    /// The identifier.
    /// </value>
    public int Id
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the name of this instance.
    /// </summary>
    public string Name
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the description of this instance.
    /// </summary>
    public string Description
    {
        get;
        private set;
    }
    /// <summary>
    /// Gets the description of this instance when the achievemnt is already done (not done).
    /// </summary>
    public string DescriptionDone
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets whether this achievement is fulfilled.
    /// </summary>
    /// <value>
    /// The function that determines whether the achievement is fulfilled.
    /// </value>
    public Predicate<object> IsFulfilled
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets whether this achievement is reported only once the user wins.
    /// </summary>
    public bool EndLevelAchievement
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets whether this achievment is unlocked.
    /// </summary>
    public bool IsUnlocked
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the time when the achievement was unlocked.
    /// </summary>
    public DateTime UnlockDate
    {
        get;
        private set;
    }
    
    /// <summary>
    /// Changes the trophy data to the given unlocked state.
    /// </summary>
    /// <param name="isUnlocked">if set to <c>true</c>, the trophy will be be set as unlocked.</param>
    /// <param name="unlockDate">The date when the trophy was unlocked.</param>
    public void UpdateTrophyData(bool isUnlocked, DateTime unlockDate)
    {
		// Replaces the status and date as given, so it can also mark an achievement locked again.
		Debug.Log("Loaded ach data: " + Name + ": " + isUnlocked);
        IsUnlocked = isUnlocked;
        UnlockDate = unlockDate;
    }

    /// <summary>
    /// Unlocks this instance.
    /// </summary>
    internal void Unlock()
    {
        IsUnlocked = true;
        // Local time, not UTC.
        UnlockDate = DateTime.Now;
    }
}
