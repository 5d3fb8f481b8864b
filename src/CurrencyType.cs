public enum CurrencyType {
    SOFT,
    HARD,
    REAL,
    LEVEL,
    EXPIRIENCE
}
