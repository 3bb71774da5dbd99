/*
 * A wanderingAnimal subclass that adds nothing, so all of its behavior is inherited.
 */
using UnityEngine;

public class Fox : wanderingAnimal
{
    
}
