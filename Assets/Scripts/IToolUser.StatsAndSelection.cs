/*
 * Adds the player stats and selected drink slot lookups to the tool user contract.
 */
using UnityEngine;

public partial interface IToolUser
{
    PlayerStats GetStats();
    DrinkSetupUi GetSelectedIngredient();
}
