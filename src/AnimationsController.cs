using pumpkin.display;
using UnityEngine;

