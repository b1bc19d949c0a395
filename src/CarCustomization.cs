/*
 * Applies a car's chosen paint, body and upgrade levels to its gameplay components and, when
 * selectCar is set, to the garage display. Each change method writes derived values into
 * CarControl, CDamage, Boost, MissileLauncher or the minigun. In selection mode it then sizes each
 * stat bar through setBarLength and labels its buy button with the next upgrade price, or Max at
 * level 10 or more. The tire, mine and shield change methods have empty bodies and ignore their
 * arguments.
 */
using UnityEngine;

[System.Serializable]
public class CarCustomization : MonoBehaviour
{
    public GameObject[] partsToColor;							// Parts to be colored in the body colors
    public Material[] materials;								// Array of possible colors for car parts
    public GameObject[] bodies;
    public int colorIDX;
    public int bodyIDX;

    public MissileLauncher missleLauncher;
    public miniGunLaser miniGun;
    public Boost boost;

    /// <summary>
    /// When true, each change method also updates the garage bars and upgrade labels; when false
    /// those display fields are never touched and may stay unassigned.
    /// </summary>
    public bool selectCar;
    public GameObject carAcceleration;
    public GameObject carTopSpeed;
    public GameObject carHandeling;
    public GameObject carHealth;
    public TextMesh carAccelerationBT;
    public TextMesh carTopSpeedBT;
    public TextMesh carHandelingBT;
    public TextMesh carHealthBT;
    public GameObject boostAmount;
    public GameObject boostFuel;
    public GameObject boostRamDammage;
    public TextMesh BForceBuy;
    public TextMesh BFuelBuy;
    public TextMesh BRamDamageBuy;
    public GameObject minesDamage;
    public GameObject minesAmmo;
    public GameObject minesSize;
    public GameObject MinigunDamage;
    public GameObject MinigunAmmo;
    public GameObject MinigunAccuracy;
    public TextMesh LaserDam;
    public TextMesh LaserAm;
    public TextMesh LaserAcc;
    public GameObject missileDamage;
    public GameObject missileLifespan;
    public GameObject missileAccuracy;
    public TextMesh misDam;
    public TextMesh misLif;
    public TextMesh misAcc;
    public GameObject shieldHealth;
    public GameObject shieldBurst;
    public GameObject shieldBurstDammage;
    
    public CarControl Engine;
    public CDamage carDamage;
    /// <summary>
    /// Chooses the scaled stat mapping in changeCarEngine instead of the raw one.
    /// </summary>
    public bool player;

    // Use this for initialization
    public virtual void Start(){
    }
    /// <summary>
    /// Gives every part the same material, so each part needs a Renderer and materialIDX must be a
    /// valid index into materials.
    /// </summary>
    public virtual void changeCarColor( int materialIDX){
        colorIDX = materialIDX;
        for (int i = 0; i < partsToColor.Length; i++)
            ((Renderer)partsToColor[i].GetComponent( typeof(Renderer))).material = materials[materialIDX];

        
    }
    /// <summary>
    /// Disables every body first, then enables the chosen one, so only bodies[bIDX] stays active.
    /// </summary>
    public virtual void changeCarBody( int bIDX){

        bodyIDX = bIDX;
        for (int i = 0; i < bodies.Length; i++)
            bodies[i].SetActive(false);
        bodies[bIDX].SetActive(true);
        
    }
    /// <summary>
    /// Fetches CarControl and CDamage from this object on each call and stores them in Engine and
    /// carDamage, replacing whatever was assigned before.
    /// </summary>
    public virtual void changeCarEngine( int accelerationLevel,  int topSpeedLevel,  int handling,  int health){
        int accelerationLevel2 = accelerationLevel;
        int topSpeedLevel2 = topSpeedLevel;
        int handling2 = handling;
        int health2 = health;
        if (player)
        {
            // Player levels become 0.7 times the level plus 3, truncated: level 0 gives 3, level 5
            // gives 6 (6.5 cut), level 10 stays 10, so low levels are raised.
            accelerationLevel2 = (int)(accelerationLevel * 0.7f + 3);
            topSpeedLevel2 = (int)(topSpeedLevel * 0.7f + 3);
            handling2 = (int)(handling * 0.7f + 3);
            health2 = (int)(health * 0.7f + 3);
            Engine = (CarControl)GetComponent("CarControl");
            // With scaled acceleration 6 the peak is 8 + 1.2 = 9.2; each level lowers air drag by
            // 0.15 and adds 0.015 to both grips.
            Engine.motorPerformancePeak = 8 + 0.2f * ( accelerationLevel2);
            Engine.airDrag = 9 - 0.15f * ( topSpeedLevel2);
            Engine.frontSidewaysGrip = 1.05f + 0.015f * ( handling2);
            Engine.rearSidewaysGrip = 0.95f + 0.015f * ( handling2);
            
            
            carDamage = (CDamage)GetComponent("CDamage");
            // Health is 75 plus 25 per level, so scaled level 3 gives 150; totalHealth is then set
            // equal to it.
            carDamage.health = 75 + health2 * 25;
            carDamage.totalHealth = carDamage.health;
        }else{
            Engine = (CarControl)GetComponent("CarControl");
            // Non-player cars use the raw levels with the same formulas, so level 0 gives peak 8
            // and health 75.
            Engine.motorPerformancePeak = 8 + 0.2f * ( accelerationLevel);
            Engine.airDrag = 9 - 0.15f * ( topSpeedLevel);
            Engine.frontSidewaysGrip = 1.05f + 0.015f * ( handling);
            Engine.rearSidewaysGrip = 0.95f + 0.015f * ( handling);
            
            carDamage = (CDamage)GetComponent("CDamage");
            carDamage.health = 75 + health * 25;
            carDamage.totalHealth = carDamage.health;
        }
        if(selectCar){
            // Bars and labels use the raw levels, even for the player car whose stats come from
            // the scaled ones.
            setBarLength(carAcceleration, accelerationLevel);
            setBarLength(carTopSpeed, topSpeedLevel);
            setBarLength(carHandeling, handling);
            setBarLength(carHealth, health);

            // The price is 200 times one more than the level, so level 4 costs 1000; level 10 or
            // above shows Max instead.
            if(accelerationLevel < 10)
                carAccelerationBT.text = "Upgrade\n" + (200 * (1 + accelerationLevel));
            else 
                carAccelerationBT.text = "Upgrade\n Max";
            if(topSpeedLevel < 10)
                carTopSpeedBT.text = "Upgrade\n" + (200 * (1 + topSpeedLevel));
            else 
                carTopSpeedBT.text = "Upgrade\n Max";
            if(handling < 10)
                carHandelingBT.text = "Upgrade\n" + (200 * (1 + handling));
            else 
                carHandelingBT.text = "Upgrade\n Max";
            if(health < 10)
                carHealthBT.text = "Upgrade\n" + (200 * (1 + health));
            else 
                carHealthBT.text = "Upgrade\n Max";
        }
    }
    public virtual void changeCarTires( int tractionLevel,  int mass,  int balance,  int grip){
    }
    public virtual void changeMines( int damage,  int magneticForce,  int size,  int ammo){
    }
    public virtual void changeBoost( int force,  int fuel,  int ramDammage){
        // Force 4 gives boostAmount 6000 and fuel 2 gives 250; ammoCountMax is set equal to
        // ammoCount. ramDammage only affects the display.
        boost.boostAmount = 5000 + force*250;
        boost.ammoCount = 200 + fuel*25;
        boost.ammoCountMax = boost.ammoCount;
        if(selectCar){
            setBarLength(boostAmount, force);
            setBarLength(boostFuel, fuel);
            setBarLength(boostRamDammage, ramDammage);
            if(force < 10)
                BForceBuy.text = "Upgrade\n" + (200 * (1 + force));
            else 
                BForceBuy.text = "Upgrade\n Max";
            if(fuel < 10)
                BFuelBuy.text = "Upgrade\n" + (200 * (1 + fuel));
            else 
                BFuelBuy.text = "Upgrade\n Max";
            if(ramDammage < 10)
                BRamDamageBuy.text = "Upgrade\n" + (200 * (1 + ramDammage));
            else 
                BRamDamageBuy.text = "Upgrade\n Max";

        }
    }
    public virtual void changeShield( int health,  int burstRadius,  int burstDamage,  int proximityShockRadius,  int proximityShockDamage, int lifeSpan){
    }
    public virtual void changeMissile( int damage,  int lifeSpan,  int trackingAccuracy){
        // Damage 3 gives 55 and lifespan 5 gives 15; tracking accuracy is passed through
        // unchanged.
        missleLauncher.damage = 40 + damage * 5;
        missleLauncher.lifeSpan = 10 + lifeSpan * 1;
        missleLauncher.trackAccuracy = trackingAccuracy;
        if(selectCar){
            setBarLength(missileDamage, damage);
            setBarLength(missileLifespan, lifeSpan);
            setBarLength(missileAccuracy, trackingAccuracy);
            if(damage < 10)
                misDam.text = "Upgrade\n" + (200 * (1 + damage));
            else 
                misDam.text = "Upgrade\n Max";
            if(lifeSpan < 10)
                misLif.text = "Upgrade\n" + (200 * (1 + lifeSpan));
            else 
                misLif.text = "Upgrade\n Max";
            if(trackingAccuracy < 10)
                misAcc.text = "Upgrade\n" + (200 * (1 + trackingAccuracy));
            else 
                misAcc.text = "Upgrade\n Max";

        }
    }
    public virtual void changeLaser( int damage,  int ammo,  int accuracy){
        // Damage rises slowly: level 7 gives 0.2 × 7 + 3 = 4.4, truncated to 4, and level 10 gives
        // 5. Ammo level 2 sets both current and maximum ammo to 300.
        miniGun.damage = (int)(0.2f * damage + 3);
        miniGun.maxAmmoCount =  ammo * 25 + 250;
        miniGun.ammoCount = ammo * 25 + 250;
        miniGun.accuracy = accuracy;
        if(selectCar){
            setBarLength(MinigunDamage, damage);
            setBarLength(MinigunAmmo, ammo);
            setBarLength(MinigunAccuracy, accuracy);
        }
        if(selectCar){
            if(damage < 10)
                LaserDam.text = "Upgrade\n" + (200 * (1 + damage));
            else 
                LaserDam.text = "Upgrade\n Max";
            if(ammo < 10)
                LaserAm.text = "Upgrade\n" + (200 * (1 + ammo));
            else 
                LaserAm.text = "Upgrade\n Max";
            if(accuracy < 10)
                LaserAcc.text = "Upgrade\n" + (200 * (1 + accuracy));
            else 
                LaserAcc.text = "Upgrade\n Max";

        }
    }

    /// <summary>
    /// Changes only the local x scale, keeping y and z, so a level-10 bar is ten times as wide as a
    /// level-1 bar and level 0 collapses it.
    /// </summary>
    private static void setBarLength(GameObject bar, int level){
        Vector3 scale = bar.transform.localScale;
        scale.x = level;
        bar.transform.localScale = scale;
    }

}
