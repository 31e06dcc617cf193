/* The client form engine is not part of this project; this placeholder stands in for it. */
