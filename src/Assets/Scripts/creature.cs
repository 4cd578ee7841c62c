//anything on the battlefield that can hold powers, take damage and be healed: runic, Enemy, puppet
public interface creature
{
    bool getValidity();
    bool getAccessability();
    float getMaxHealth();
    void takeDamage(float amount);
    void heal(float amount);
    void delayLoseHealth(float health, float seconds, runic source = null, bool isPercentage = false);
    void applyPower(power p);
    bool hasPower(string pid);
    void addPowerToRemove(power p);
}
