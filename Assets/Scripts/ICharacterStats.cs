/*
 * Contract for changing and reading a character's money, health and XP; RemoveHealth optionally
 * receives the hurting GameObject.
 */
using UnityEngine;

public interface ICharacterStats
{
    void AddMoney(int money);
    int GetMoney();
    bool CanCollect();

    bool AddHealth(int ammount);
    bool AddHealthLoadingPoints(int loadingPoints);
    void RemoveHealth(int health, GameObject hurter = null);

    void AddXP(int xp);
    void RemoveXP(int xp);
    int GetXP();
}
