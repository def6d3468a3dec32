/*
 * Draws a bar whose x scale tracks currentHealth out of maxHealth. Start fixes the full width at
 * 20 units and health at 20 of 20. Each left or right arrow press changes health by one. ScaleTo
 * then recomputes the width and shifts the bar sideways, so it shrinks or grows toward one side.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    [SerializeField]
    private GameObject healthBar;

    [SerializeField]
    private int maxHealth;

    [SerializeField]
    private int currentHealth;

    private Vector3 originalScale;

    // Start is called before the first frame update
    void Start()
    {
        originalScale = healthBar.gameObject.transform.localScale = new Vector3(20f, 1f, 1f);

        maxHealth = 20;
        currentHealth = 20;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            currentHealth -= 1;

            ScaleTo(currentHealth, maxHealth);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            currentHealth += 1;

            ScaleTo(currentHealth, maxHealth);
        }
    }

    void ScaleTo(int currentHealth, int maxHealth)
    {
        // The width is proportional to health. At 19 of 20 health, 20 * 19 / 20 = 19. The float
        // scale makes the division floating-point.
        float currentScale = this.originalScale.x * currentHealth / maxHealth;

        if (currentScale > healthBar.transform.localScale.x)
        {
            healthBar.GetComponent<Transform>().localScale = new Vector3(currentScale, 1, 1);

            // The fixed 0.5 shift is half of the one-unit width change that a single health step
            // produces when the full width is 20 and the maximum is 20 (20 * 1 / 20 = 1).
            healthBar.transform.localPosition += new Vector3(0.5f, 0f, 0f);
        }
        else if (currentScale < healthBar.transform.localScale.x)
        {
            healthBar.GetComponent<Transform>().localScale = new Vector3(currentScale, 1, 1);

            healthBar.transform.localPosition -= new Vector3(0.5f, 0f, 0f);
        }
    }
}
