/*
 * Stores one level's number, score and star rating. setTotalScore splits the maximum score into
 * thirds, and setLevelScore rates the score against those cut-offs. Stars are only recalculated in
 * setLevelScore, so the total must be set first.
 */
using UnityEngine;

public class LevelInfo {
    private int number;
    private int levelScore;
    private int totalScore;
    private int starsCount;
    private int firstPart;
    private int secondPart;
    public LevelInfo(int num){
        number = num;
        // A value of -1 means no rating has been given yet.
        starsCount = -1;
    }
    public int getNumber(){
        return number;
    }
    public void setTotalScore(int scr){
        totalScore = scr;
        // With a total of 10, firstPart is 3 and secondPart is 6.
        firstPart = scr/3;
        secondPart = firstPart*2;
    }

    public int getFirstPart(){
        return firstPart;
    }

    public int getSecondPart(){
        return secondPart;
    }

    public int getTotalScore(){
        return totalScore;
    }


    public void setLevelScore(int scr){
        levelScore = scr;
        countStars();
    }
    public int getLevelScore(){
        return levelScore;
    }

    private void countStars(){
        // With a total of 10: a score of 7 gives 2 stars, 10 gives 3, and 2 gives 0. A score above
        // the total, such as 11, also gives 0.
        if(levelScore>=firstPart && levelScore<secondPart){
            starsCount = 1;
        }else if(levelScore>=secondPart && levelScore<totalScore){
            starsCount = 2;
        }else if(levelScore==totalScore){
            starsCount = 3;
        }else{
            starsCount = 0;
        }
    }

    public int getStarsCount(){
        // A total of zero or less makes this return -1, whatever rating is stored.
        if(totalScore>0){
            return starsCount;
        }
        return -1;
    }

    public void setStarsCount(int cnt){
        starsCount = cnt;
    }

}
